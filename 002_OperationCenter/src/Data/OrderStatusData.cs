/*
 * Supplies the order status choice list. Each ProvideValue call builds four entries: Transporting,
 * Delivered, Suspend and Close. Their Value strings stay fixed, while their names come from
 * LanguageResource.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Common;

namespace OperationCenter.Data
{
    public class OrderStatusData : CollectionMarkupExtension<Common.Models.NameValueEntry<string>>
    {
        public override IList<Common.Models.NameValueEntry<string>> ProvideValue()
        {
            var entries = new Common.Models.NameValueEntry<string>[] { new Common.Models.NameValueEntry<string> { Value = "Transporting", Name = LanguageResource.Get("转运中") },
                                                            new Common.Models.NameValueEntry<string> { Value = "Delivered", Name = LanguageResource.Get("已妥投") },
                                                            new Common.Models.NameValueEntry<string> { Value = "Suspend", Name = LanguageResource.Get("挂起") },
                                                            new Common.Models.NameValueEntry<string> { Value = "Close", Name = LanguageResource.Get("关闭") }}.ToList();

            if (Optional)
            {
                // With Optional set, an entry with only a localized name and no Value goes in at
                // index 0. The list then has five items, and the fixed statuses move to indexes 1
                // to 4.
                entries.Insert(0, new Common.Models.NameValueEntry<string> { Name = LanguageResource.Get("无") });
            }

            return entries;
        }
    }
}
