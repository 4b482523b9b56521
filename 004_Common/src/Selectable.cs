/*
 * Base class for bindable items with a selection flag. Setting IsSelected always raises a change
 * notification, even when the value is unchanged.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;

namespace Common
{
    [Serializable]
    public class Selectable : NotificationObject
    {
        private bool _isSelected = false;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
