/*
 * Defines a shared menu tree: each menu has a name, nested items, and a runner pairing a link with
 * an action.
 */
using System;
using System.Collections.Generic;

namespace PluginAPI
{
  public class Environment
  {
    /// <summary>
    /// Static, so every caller shares one list; it can be modified but not replaced.
    /// </summary>
    public static IList<Menu> Menus { get; } = new List<Menu>();
  }

  public class Runner
  {
    public string Link { get; set; }

    public Action Action { get; set; }
  }

  public class Menu
  {
    public string Name { get; set; }

    public Runner Runner { get; set; }

    public IList<Menu> Items { get; set; } = new List<Menu>();
  }


}
