/*
 * Lets the user pick, order and size the columns of one DataGrid. When the grid raises Loaded, a
 * layout saved under Key is applied to it. A click snapshots the grid's current columns, shows
 * ColumnSettingWindow and, if the user confirms, applies the returned layout and stores it in
 * ColumnSettingModel.Setting through SerializeUtils. Saved entries and grid columns are matched by
 * PathOf, not by position, so an entry whose path fits no current column is skipped.
 */
using Common.Ext.Models;
using Common.Utils;
using Common.Views;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Common.Controls
{
    /// <summary>
    /// Opens ColumnSettingWindow for one DataGrid, shows the chosen columns in the chosen order,
    /// and keeps that layout, widths included, under a key per page and grid.
    /// </summary>
    public class HeaderButton : Button
    {
        /// <summary>
        /// Setting the grid moves the Loaded handler from the old grid to the new one, so a saved
        /// layout is applied only to the grid that is attached now.
        /// </summary>
        public static readonly DependencyProperty DataGridProperty = DependencyProperty.Register(
            "DataGrid", typeof(DataGrid), typeof(HeaderButton), new PropertyMetadata(null, OnDataGridChanged));

        public DataGrid DataGrid
        {
            get { return (DataGrid)GetValue(DataGridProperty); }
            set { SetValue(DataGridProperty, value); }
        }

        public HeaderButton()
        {
            Content = "列设置";
        }

        private static void OnDataGridChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var button = (HeaderButton)obj;
            if (e.OldValue is DataGrid old) old.Loaded -= button.Grid_Loaded;
            // Loaded can be raised more than once, for example when a page is shown again, and the
            // saved layout is applied each time.
            if (e.NewValue is DataGrid grid) grid.Loaded += button.Grid_Loaded;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            List<Column> layout;
            // Setting is a dictionary keyed by Key; with no entry the grid keeps the columns its
            // XAML declares.
            if (SerializeUtils.Get<ColumnSettingModel>().Setting.TryGetValue(Key, out layout))
            {
                Apply(layout);
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (DataGrid == null)
            {
                return;
            }
            // Visible columns start as selected, and the widths shown now are recorded, so the
            // window opens on the grid's present state.
            var columns = DataGrid.Columns.Select(c => new Column
            {
                Header = c.Header as string,
                Path = PathOf(c),
                DisplayIndex = c.DisplayIndex,
                IsSelected = c.Visibility == Visibility.Visible,
                ActualWidth = c.ActualWidth
            }).ToList();
            var window = new ColumnSettingWindow(columns) { Owner = Window.GetWindow(this) };
            // Only a confirmed dialog returns true; cancelling or closing the window leaves both
            // the grid and the stored layouts unchanged.
            if (window.ShowDialog() == true)
            {
                List<Column> layout = window.ColumnSource.ToList();
                Apply(layout);
                // Writes into the cached model that every HeaderButton shares, then saves the
                // whole model, including other grids' layouts.
                SerializeUtils.Get<ColumnSettingModel>().Setting[Key] = layout;
                SerializeUtils.Save<ColumnSettingModel>();
            }
        }

        /// <summary>
        /// Shows the selected columns in DisplayIndex order and hides the rest; kept widths are
        /// set again.
        /// </summary>
        private void Apply(List<Column> layout)
        {
            // Selected columns are renumbered from 0 in saved order, so saved indexes 2, 5 and 7
            // become 0, 1 and 2. Hidden columns keep their index.
            int displayIndex = 0;
            foreach (Column column in layout.OrderBy(c => c.DisplayIndex))
            {
                DataGridColumn gridColumn = DataGrid.Columns.FirstOrDefault(c => PathOf(c) == column.Path);
                if (gridColumn == null)
                {
                    continue;
                }
                gridColumn.Visibility = column.IsSelected ? Visibility.Visible : Visibility.Collapsed;
                if (column.IsSelected)
                {
                    gridColumn.DisplayIndex = displayIndex++;
                }
                // A width of 0, as a column that was never rendered reports, keeps the grid's own
                // width.
                if (column.ActualWidth > 0)
                {
                    gridColumn.Width = column.ActualWidth;
                }
            }
        }

        /// <summary>
        /// Uses SortMemberPath first, then the binding path, then the header text; a column with
        /// none of these gives null.
        /// </summary>
        private static string PathOf(DataGridColumn column)
        {
            if (!string.IsNullOrEmpty(column.SortMemberPath))
            {
                return column.SortMemberPath;
            }
            return ((column as DataGridBoundColumn)?.Binding as Binding)?.Path?.Path ?? column.Header as string;
        }

        /// <summary>
        /// The type of the page or window that holds the grid, and the grid's name.
        /// </summary>
        private string Key
        {
            get
            {
                DependencyObject owner = DataGrid;
                // Walks up to the nearest Page or Window, taking the logical parent where there is
                // no visual parent.
                while (owner != null && !(owner is Page) && !(owner is Window))
                {
                    owner = VisualTreeHelper.GetParent(owner) ?? LogicalTreeHelper.GetParent(owner);
                }
                // An owner of type OperationCenter.View.DeliveryStationListPage and a grid named
                // Stations give "OperationCenter.View.DeliveryStationListPage.Stations". With no
                // Page or Window above it, the grid's own type name is used.
                return (owner ?? DataGrid).GetType().FullName + "." + DataGrid.Name;
            }
        }
    }
}
