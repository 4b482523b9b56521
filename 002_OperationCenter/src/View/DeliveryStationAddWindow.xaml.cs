/*
 * Code-behind for the add-station dialog. It only loads its XAML layout, and the list view model
 * casts the window's DataContext to DeliveryStationAddViewModel.
 */
using System.Windows;
using System.Windows.Controls;

namespace OperationCenter.View
{
    /// <summary>
    /// DeliveryStationAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DeliveryStationAddWindow : Window
    {
        public DeliveryStationAddWindow()
        {
            InitializeComponent();
        }
    }
}
