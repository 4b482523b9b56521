using PluginAPI;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Starter
{
    /// <summary>
    /// The frame window: the plug-ins' menus above a frame that shows their pages.
    /// </summary>
    public partial class MainWindow : Window, IFrameWindow
    {
        private string _icon;

        public MainWindow()
        {
            InitializeComponent();

            foreach (PluginAPI.Menu menu in PluginAPI.Environment.Menus)
            {
                MainMenu.Items.Add(CreateItem(menu));
            }
        }

        public string IndexPage { get; set; }

        /// <summary>
        /// A path, relative to the program's folder or absolute, or a URI; empty keeps the default.
        /// </summary>
        string IFrameWindow.Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                if (!string.IsNullOrEmpty(value))
                {
                    Uri uri;
                    if (!Uri.TryCreate(value, UriKind.Absolute, out uri))
                    {
                        uri = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value));
                    }
                    Icon = BitmapFrame.Create(uri);
                }
            }
        }

        void IFrameWindow.Show()
        {
            if (!string.IsNullOrEmpty(IndexPage))
            {
                MainFrame.Navigate(new Uri(IndexPage, UriKind.RelativeOrAbsolute));
            }
            Show();
        }

        private MenuItem CreateItem(PluginAPI.Menu menu)
        {
            var item = new MenuItem { Header = menu.Name };
            if (menu.Runner != null)
            {
                Runner runner = menu.Runner;
                item.Click += (sender, e) =>
                {
                    // Handled here, so that the entries above this one do not run theirs too.
                    e.Handled = true;
                    if (runner.Action != null)
                    {
                        runner.Action();
                    }
                    else
                    {
                        MainFrame.Navigate(new Uri(runner.Link, UriKind.RelativeOrAbsolute));
                    }
                };
            }
            if (menu.Items != null)
            {
                foreach (PluginAPI.Menu child in menu.Items)
                {
                    item.Items.Add(CreateItem(child));
                }
            }
            return item;
        }
    }
}
