/*
 * Supplies the enable/disable choice list as a markup extension. Each ProvideValue call builds a
 * new list with two entries, whose values are "Enable" and "Disable" and whose names are
 * localized.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Common;

namespace OperationCenter.Data
{
    public class EnableStatusData : CollectionMarkupExtension<Common.Models.NameValueEntry<string>>
    {
        public override IList<Common.Models.NameValueEntry<string>> ProvideValue()
        {
            var entries = new Common.Models.NameValueEntry<string>[] { new Common.Models.NameValueEntry<string> { Value = "Enable", Name = LanguageResource.Get("启用") },
                                                            new Common.Models.NameValueEntry<string> { Value = "Disable", Name = LanguageResource.Get("停用") }}.ToList();

            if (Optional)
            {
                // When Optional is set, an entry with a localized name and no Value goes first, so
                // the list has three items.
                entries.Insert(0, new Common.Models.NameValueEntry<string> { Name = LanguageResource.Get("无") });
            }

            return entries;
        }
    }
}
