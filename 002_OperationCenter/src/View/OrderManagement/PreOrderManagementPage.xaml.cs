/*
 * Only runs InitializeComponent to build the page from its XAML markup. This code-behind adds no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using NLog;
using Common;
using Common.Utils;
using Common.Controls;
using Common.Models;
using OperationCenter.ViewModel;

namespace OperationCenter.View.OrderManagement
{
    /// <summary>
    /// PreOrderManagementPage.xaml 的交互逻辑
    /// </summary>
    public partial class PreOrderManagementPage : Page
    {
        public PreOrderManagementPage()
        {
            InitializeComponent();
        }
    }
}
