using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using NLog;
using Common;
using Common.Utils;
using Common.Controls;
using Common.Models;
using DataAccess;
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
        /// Code-behind for the station edit window; the XAML declares only an empty grid, so no
        /// named elements exist here.
        /// </summary>
        public DeliveryStationEditWindow()
        {
            InitializeComponent();
        }
    }
}
