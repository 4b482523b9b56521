using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using NLog;
using Common;
using Common.Utils;
using Common.Controls;
using Common.Models;
using OperationCenter.ViewModel;
using OperationCenter.Models;


namespace OperationCenter.View
{
    /// <summary>
    /// DeliveryStationEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DeliveryStationEditWindow : Window
    {
        /// <summary>
        /// Code-behind for the station edit window; the XAML holds the station form and creates its
        /// DeliveryStationEditViewModel.
        /// </summary>
        public DeliveryStationEditWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list sets StationID and OperationType before ShowDialog, so the station loads here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as DeliveryStationEditViewModel).QueryCommand.Execute(null);
        }
    }
}
