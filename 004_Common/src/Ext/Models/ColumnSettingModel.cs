/*
 * A serializable map from a string key to a list of Column settings. The getter creates an empty
 * dictionary whenever the field is null, so reading Setting never returns null, even after it is
 * set to null.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.Generic;

namespace Common.Ext.Models
{
    [Serializable]
    public class ColumnSettingModel
    {
        private Dictionary<string, List<Column>> _setting;
        public Dictionary<string, List<Column>> Setting
        {
            get
            {
                if (_setting == null)
                    _setting = new Dictionary<string, List<Column>>();
                return _setting;
            }
            set => _setting = value;
        }
    }
}
