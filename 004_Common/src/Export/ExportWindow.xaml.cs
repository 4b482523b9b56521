/*
 * Code-behind for the export dialog; it only loads the XAML layout.
 */
using System.Windows;

namespace Common.Export
{
    //ExportWindow.xaml 的交互逻辑
    public partial class ExportWindow : Window
    {
        public ExportWindow()
        {
            InitializeComponent();
        }
    }
}
