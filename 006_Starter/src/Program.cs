using PluginAPI;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Starter
{
    public class Program
    {
        /// <summary>
        /// Loads the plug-ins beside Starter.exe, lets the first that is an ILogin check the user,
        /// then shows the main window with their menus.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var app = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };

            List<IPlugin> plugins = LoadPlugins(AppDomain.CurrentDomain.BaseDirectory);
            foreach (IPlugin plugin in plugins)
            {
                plugin.Init();
            }

            var window = new MainWindow();
            IFrameWindow frameWindow = window;
            frameWindow.Title = ConfigurationManager.AppSettings["Title"];
            frameWindow.Icon = ConfigurationManager.AppSettings["Icon"];
            frameWindow.IndexPage = ConfigurationManager.AppSettings["IndexPage"];
            // Set before the login shows, so that the login window does not become the main window.
            app.MainWindow = window;

            Action<bool> loggedIn = ok =>
            {
                if (!ok)
                {
                    app.Shutdown();
                    return;
                }
                frameWindow.Show();
                foreach (IPlugin plugin in plugins)
                {
                    plugin.Started();
                }
            };
            ILogin login = plugins.OfType<ILogin>().FirstOrDefault();
            if (login == null)
            {
                loggedIn(true);
            }
            else
            {
                login.Check(loggedIn);
            }
            app.Run();
        }

        /// <summary>
        /// Creates every non-abstract IPlugin of the assemblies in the folder that reference
        /// PluginAPI, in InitIndex order.
        /// </summary>
        public static List<IPlugin> LoadPlugins(string folder)
        {
            var plugins = new List<IPlugin>();
            foreach (string file in Directory.GetFiles(folder, "*.dll"))
            {
                Assembly assembly = Assembly.LoadFrom(file);
                if (assembly.GetReferencedAssemblies().Any(name => name.Name == "PluginAPI"))
                {
                    plugins.AddRange(assembly.GetTypes()
                        .Where(type => typeof(IPlugin).IsAssignableFrom(type) && !type.IsAbstract)
                        .Select(type => (IPlugin)Activator.CreateInstance(type)));
                }
            }
            return plugins.OrderBy(plugin => plugin.InitIndex).ToList();
        }
    }
}
