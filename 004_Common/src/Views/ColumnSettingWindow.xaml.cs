using Common.Ext.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Common.Views
{
    public partial class ColumnSettingWindow : Window
    {
        ListBox _listbox;

        public ObservableCollection<Column> ColumnSource
        {
            get;
            set;
        }

        public List<Column> SelectedColumns
        {
            get;
            set;
        }

        public ColumnSettingWindow(List<Column> columns)
        {
            // Sorts the caller's own list in place, so Column must be comparable and the caller
            // sees the new order.
            columns.Sort();
            ColumnSource = new ObservableCollection<Column>();
            foreach (Column c in columns)
            {
                ColumnSource.Add(c);
            }
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both lists share one collection, so a move or a flag change shows in both at once.
            lbx_fields_display.ItemsSource = ColumnSource;
            lbx_fields_available.ItemsSource = ColumnSource;
        }

        /// <summary>
        /// Displayed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            // DisplayIndex counts only displayed columns in collection order: with A shown, B
            // hidden and C shown, A gets 0 and C gets 1.
            SelectedColumns = new List<Column>();
            int displayIndex = 0;
            foreach (Column c in ColumnSource)
            {
                if (c.IsSelected)
                {
                    c.DisplayIndex = displayIndex++;
                    SelectedColumns.Add(c);
                }
            }
            // Setting DialogResult closes a window opened with ShowDialog, and SelectedColumns is
            // filled only on this path.
            this.DialogResult = true;
        }

        private void btn_cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void ToUp(object sender, RoutedEventArgs e)
        {
            if (_listbox == null)
            {
                return;
            }
            Column selectedColumn = _listbox.SelectedItem as Column;
            if (selectedColumn == null)
            {
                return;
            }
            int index = ColumnSource.IndexOf(selectedColumn);
            if (index <= 0)
            {
                return;
            }
            // Searches backward for the nearest column in the same state as the selected one; if
            // none is found, it stays 0 and the column moves to the top.
            int targetIndex = 0;
            for (int i = index - 1; i >= 0; i--)
            {
                if (ColumnSource[i].IsSelected == selectedColumn.IsSelected)
                {
                    targetIndex = i;
                    break;
                }
            }
            if (targetIndex >= 0)
            {
                // The target lies before the column, so removing the column does not shift it.
                // With [A shown, B hidden, C shown] and C selected, the target is A's index 0,
                // giving [C, A, B].
                ColumnSource.Remove(selectedColumn);
                ColumnSource.Insert(targetIndex, selectedColumn);                
            }
        }

        private void ToDown(object sender, RoutedEventArgs e)
        {
            if (_listbox == null)
            {
                return;
            }
            Column selectedColumn = _listbox.SelectedItem as Column;
            if (selectedColumn == null)
            {
                return;
            }
            int index = ColumnSource.IndexOf(selectedColumn);
            if (index >= ColumnSource.Count - 1)
            {
                return;
            }
            // If no later column shares the selected column's state, the column goes to the end.
            int targetIndex = ColumnSource.Count - 1;
            for (int i = index + 1; i < ColumnSource.Count; i++)
            {
                if (ColumnSource[i].IsSelected == selectedColumn.IsSelected)
                {
                    targetIndex = i;
                    break;
                }
            }
            if (targetIndex <= ColumnSource.Count - 1)
            {
                // After removal, the matched column moves one place left, so inserting at its old
                // index puts the column just after it. With [A shown, B hidden, C shown] and A
                // selected, the result is [B, C, A].
                ColumnSource.Remove(selectedColumn);
                ColumnSource.Insert(targetIndex, selectedColumn);
            }
        }

        private void ToLeft(object sender, RoutedEventArgs e)
        {
            // Every column qualifying at once is moved, and both helper flags are cleared
            // afterwards.
            foreach (Column c in ColumnSource)
            {
                if (c.IsSelected2 && !c.IsSelected)
                {
                    c.IsSelected = true;
                    c.IsSelected1 = false;
                    c.IsSelected2 = false;
                }
            }
        }

        private void ToRight(object sender, RoutedEventArgs e)
        {
            // The reverse of ToLeft: displayed columns with IsSelected1 set become undisplayed,
            // and their helper flags are cleared.
            foreach (Column c in ColumnSource)
            {
                if (c.IsSelected1 && c.IsSelected)
                {
                    c.IsSelected = false;
                    c.IsSelected1 = false;
                    c.IsSelected2 = false;
                }
            }
        }

        private void lbx_GotFocus(object sender, RoutedEventArgs e)
        {
            // Remembers which list the reorder buttons act on.
            _listbox = sender as ListBox;
        }
    }
}
