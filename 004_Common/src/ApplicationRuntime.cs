/*
 * Process-wide store of named values; DataRequest's private Post reads its optional key and secret
 * headers from here.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
    public class ApplicationRuntime
    {
        public static Dictionary<String, Object> Environment { get; } = new Dictionary<string, object>();
    }
}
