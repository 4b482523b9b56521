/*
 * Supplies the station area list. Each ProvideValue call builds seven StationProvince items with
 * ids 1 to 7 and localized names.
 */
using Common;
using OperationCenter.Models;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OperationCenter.Data
{
    public class StationAreaData : CollectionMarkupExtension<StationProvince>
    {
        public override IList<StationProvince> ProvideValue()
        {
            // Only id and name are set, so pid and alias stay null. Unlike the status lists, this
            // one has no Optional empty entry.
            var entries = new StationProvince[] {
                                            new StationProvince(1,LanguageResource.Get("中央区")),
                                            new StationProvince(2,LanguageResource.Get("南部区")),
                                            new StationProvince(3, LanguageResource.Get("北部区")),
                                            new StationProvince(4, LanguageResource.Get("耶路撒冷区")),
                                            new StationProvince(5, LanguageResource.Get("犹太和撒玛利亚")),
                                            new StationProvince(6, LanguageResource.Get("海法区")),
                                            new StationProvince(7, LanguageResource.Get("特拉维夫区")),}.ToList();


            return entries;
        }
    }
}
