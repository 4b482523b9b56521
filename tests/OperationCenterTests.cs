/*
 * Checks the OperationCenter plug-in in two ways: Init adds one menu whose three links name
 * compiled pages inside the assembly, and OperationCenter.DataRequest posts to the server address
 * found in a config file and reads delivery stations from the reply. The request runs in a second
 * application domain built with the test assembly's config file. Results come back from that
 * domain as a string in its data slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Common;
using OperationCenter;
using OperationCenter.Models;
using Xunit;

namespace Tests
{
    public class OperationCenterTests
    {
        [Fact]
        public void InitAddsOneMenuWithTheThreePages()
        {
            var plugin = new OperationCenterPlugin();
            // Menus is shared, so the test counts the entries added rather than the total.
            int before = PluginAPI.Environment.Menus.Count;

            plugin.Init();

            Assert.Equal(before + 1, PluginAPI.Environment.Menus.Count);
            var items = PluginAPI.Environment.Menus.Last().Items;
            Assert.Equal(3, items.Count);
            string[] pages = { "View/DeliveryStationListPage.xaml", "View/OrderManagement/OrderManagementPage.xaml", "View/OrderManagement/PreOrderManagementPage.xaml" };
            Assert.Equal(pages.Select(page => "pack://application:,,,/OperationCenter;component/" + page), items.Select(item => item.Runner.Link));
            // Each link names a page that the assembly holds.
            var resources = new HashSet<string>();
            // WPF compiles each XAML page to BAML under "OperationCenter.g.resources", keyed by
            // its lowercase path, which is why each page name is lowered and given ".baml" below.
            using (var stream = typeof(OperationCenterPlugin).Assembly.GetManifestResourceStream("OperationCenter.g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                foreach (DictionaryEntry entry in reader) resources.Add((string)entry.Key);
            }
            Assert.All(pages, page => Assert.Contains(page.ToLowerInvariant().Replace(".xaml", ".baml"), resources));
        }

        [Fact]
        public void DataRequestPostsToTheConfiguredServerAndReadsStations()
        {
            const string reply = "{\"status\":\"success\",\"data\":[{\"id\":3,\"code\":\"TLV01\",\"storeSize\":\"40\",\"contactEmail\":\"a@b.c\",\"supportPostcode\":\"100,200\",\"time\":1700000000000}]}";
            // The settings are the test project's own config file, as a host program's would be.
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            // The new domain reads its application settings from this file instead of the test
            // host's.
            setup.ConfigurationFile = typeof(OperationCenterTests).Assembly.Location + ".config";
            AppDomain domain = AppDomain.CreateDomain("host", null, setup);
            try
            {
                // The fixed address must be the one that config file gives, since the request is
                // expected to arrive here.
                using (var server = new LoopbackServer(200, reply, "http://localhost:5071"))
                {
                    domain.DoCallBack(QueryStations);

                    Assert.Equal("/dms-operation-center/delivery-station/query", server.Path);
                    Assert.Equal("{\"id\":3}", server.Body);
                    // The JSON's camelCase fields fill the matching properties; time stays as the
                    // millisecond number.
                    Assert.Equal("3 TLV01 40 a@b.c 100,200 1700000000000", domain.GetData("stations"));
                }
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Static for DoCallBack; runs in the "host" domain and passes the stations back as one
        /// string.
        /// </summary>
        private static void QueryStations()
        {
            Result<List<DeliveryStation>> result = OperationCenter.DataRequest.Query<List<DeliveryStation>>("/dms-operation-center/delivery-station/query", "{\"id\":3}");
            AppDomain.CurrentDomain.SetData("stations", string.Join("|", result.Data.Select(s =>
                $"{s.Id} {s.Code} {s.StoreSize} {s.ContactEmail} {s.SupportPostcode} {s.Time}")));
        }
    }
}
