/*
 * A column setting for binding: path, header, display position, width and two selection flags.
 * Path, ActualWidth and both flags raise property-change notifications; Header and DisplayIndex do
 * not. ColumnSettingModel stores lists of these per key. CompareTo sorts them by ascending
 * DisplayIndex.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;

namespace Common.Ext.Models
{
    [Serializable]
    public class Column : Selectable, IComparable
    {
        private string _path;
        private double _actualWidth;
        private bool _isSelected1 = false;
        private bool _isSelected2 = false;

        public string Path
        {
            get => _path;
            set
            {
                _path = value;
                RaisePropertyChanged(nameof(Path));
            }
        }

        public string Header { get; set; }
        public int DisplayIndex { get; set; }

        public int CompareTo(object obj)
        {
            if (this == null && obj == null)
                return 0;
            //顺序相同不排序
            if (this.DisplayIndex < (obj as Column).DisplayIndex)
                return -1;
            else if (this.DisplayIndex > (obj as Column).DisplayIndex)
                return 1;

            return 0;
        }

        public new bool IsSelected1
        {
            get => _isSelected1;
            set
            {
                _isSelected1 = value;
                RaisePropertyChanged(nameof(IsSelected1));
            }
        }

        public new bool IsSelected2
        {
            get => _isSelected2;
            set
            {
                _isSelected2 = value;
                RaisePropertyChanged(nameof(IsSelected2));
            }
        }

        public double ActualWidth
        {
            get => _actualWidth;
            set
            {
                _actualWidth = value;
                RaisePropertyChanged(nameof(ActualWidth));
            }
        }
    }

}
