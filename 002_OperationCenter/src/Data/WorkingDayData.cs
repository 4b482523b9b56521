/*
 * Supplies the days of the week as seven WorkingDay items, Monday through Sunday. They have values
 * 1 to 7 and localized names, and all start unselected.
 */
using Common;
using OperationCenter.Models;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OperationCenter.Data
{
    public class WorkingDayData : CollectionMarkupExtension<WorkingDay>
    {
        public override IList<WorkingDay> ProvideValue()
        {
            // Each value follows list order, so index i holds value i + 1. Index 0 holds 1 and
            // index 6 holds 7. No Optional empty entry is added here.
            var entries = new WorkingDay[] { new WorkingDay(LanguageResource.Get("周一"), 1),
                                                            new WorkingDay(LanguageResource.Get("周二"), 2),
                                                           new WorkingDay(LanguageResource.Get("周三"), 3),
                                                           new WorkingDay(LanguageResource.Get("周四"), 4),
                                                           new WorkingDay(LanguageResource.Get("周五"), 5),
                                                           new WorkingDay(LanguageResource.Get("周六"), 6),
                                                           new WorkingDay(LanguageResource.Get("周日"), 7),}.ToList();
         
         

            return entries;
        }
    }
}
