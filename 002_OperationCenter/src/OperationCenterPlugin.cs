using Common;
using OperationCenter.View.Personal;
using PluginAPI;
using System;
using System.Collections.Generic;

namespace OperationCenter
{
    /// <summary>
    /// The operation-centre plug-in: its menu of pages, and the login that the host program asks
    /// for before it shows them.
    /// </summary>
    public class OperationCenterPlugin : IPlugin, ILogin
    {
        private const string Pages = "pack://application:,,,/OperationCenter;component/View/";

        public string Name => "运营中心";

        public int InitIndex => 1;

        public void Init()
        {
            PluginAPI.Environment.Menus.Add(new Menu
            {
                Name = Name,
                Items = new List<Menu>
                {
                    new Menu { Name = "网点管理", Runner = new Runner { Link = Pages + "DeliveryStationListPage.xaml" } },
                    new Menu { Name = "订单管理", Runner = new Runner { Link = Pages + "OrderManagement/OrderManagementPage.xaml" } },
                    new Menu { Name = "预报订单管理", Runner = new Runner { Link = Pages + "OrderManagement/PreOrderManagementPage.xaml" } }
                }
            });
        }

        public void Started()
        {
        }

        /// <summary>
        /// Shows the login window; the login succeeded when it has put the session key in place.
        /// </summary>
        public void Check(Action<bool> cb)
        {
            new LoginWindow().ShowDialog();
            cb(ApplicationRuntime.Environment.ContainsKey("DataRequest.Key"));
        }
    }
}
