/*
 * A selectable weekday choice that pairs a display name with a nullable numeric value. Setting
 * either property raises a change notification under that property's name.
 */
using Common;
using Common.Utils;
using Common.Models;


namespace OperationCenter.Models
{
    public class WorkingDay : Selectable
    {
        private int? _value;
        private string _name;

        public int? Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // The string passed here must match the property name, or bound views will not
                // refresh.
                RaisePropertyChanged("Value");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public WorkingDay(string name, int? value)
        {
            this.Name = name;
            this.Value = value;
            IsSelected = false;
        }

        /// <summary>
        /// Works like the two-argument constructor but lets the caller choose the starting
        /// IsSelected value instead of false.
        /// </summary>
        public WorkingDay(string name, int? value,bool IsSelected)
        {
            this.Name = name;
            this.Value = value;
            this.IsSelected = IsSelected;
        }
    }
}
