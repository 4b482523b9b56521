/*
 * Saves one grid's column layout through SerializeUtils and checks that a second application
 * domain, which starts without that cached setting, reads the same values back. ReadLayout runs
 * inside that domain, formats each column as text and hands the result back through the domain's
 * data slot. The test domain reads that slot before unloading the domain.
 */
using System;
using System.Collections.Generic;
using Common.Ext.Models;
using Common.Utils;
using Xunit;

namespace Tests
{
    public class ColumnLayoutTests
    {
        [Fact]
        public void SavedLayoutIsReadBackFromItsFile()
        {
            var column = new Column { Header = "名称", Path = "Name", DisplayIndex = 1, IsSelected = true, ActualWidth = 120 };
            // A bound view listens to the column; its handler must not be saved with it.
            var view = new object();
            column.PropertyChanged += (s, e) => view.ToString();
            SerializeUtils.Get<ColumnSettingModel>().Setting["Tests.Page.dg"] = new List<Column> { column, new Column { Path = "Code" } };
            SerializeUtils.Save<ColumnSettingModel>();

            // A new application domain has no cached instance, so it reads the file.
            AppDomain domain = AppDomain.CreateDomain("reader", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(ReadLayout);
                // The second column set only Path, so its index, selection and width read back as
                // their defaults 0, False and 0.
                Assert.Equal("Name 1 True 120|Code 0 False 0", domain.GetData("layout"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Static, so DoCallBack needs no instance of the test class in the other domain.
        /// </summary>
        private static void ReadLayout()
        {
            var texts = SerializeUtils.Get<ColumnSettingModel>().Setting["Tests.Page.dg"]
                .ConvertAll(c => $"{c.Path} {c.DisplayIndex} {c.IsSelected} {c.ActualWidth}");
            // Only a string crosses back; the calling domain reads it with GetData under the same
            // key.
            AppDomain.CurrentDomain.SetData("layout", string.Join("|", texts));
        }
    }
}
