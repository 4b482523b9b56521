/*
 * Starts the updater: builds the main window from the command-line arguments, shows it, then runs
 * an App with that window as its main window.
 */
using GeneralUpdate.Core;
using GeneralUpdate.Core.Update;
using System;
using System.Windows;

namespace Updater
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var window = new MainWindow(args);
            window.Show();

            App application = new App
            {
                MainWindow = window
            };
            application.Run();
        }
    }
}
