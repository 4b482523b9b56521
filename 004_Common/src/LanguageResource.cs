/*
 * Looks up localized strings by key in a XAML resource dictionary that is loaded on the first call
 * and cached statically. Missing or non-string entries give null.
 */
using System;
using System.Windows;

namespace Common
{
   public class LanguageResource
    {
        static ResourceDictionary res = null;

        public static string Get(string key)
        {
            if (res == null)
            {
                res = new ResourceDictionary();
                res.Source = new Uri("pack://application:,,,/Language;component/Resource.xaml", UriKind.RelativeOrAbsolute);
            }
            return res[key] as string;
        }
    }
}
