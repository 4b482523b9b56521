/*
 * Defines a login check that reports its result through a callback rather than a return value.
 */
using System;

namespace PluginAPI
{
  public interface ILogin
  {
    void Check(Action<bool> cb);
  }
}
