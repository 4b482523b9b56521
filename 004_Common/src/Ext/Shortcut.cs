/*
 * An attached property that, when set to true on a Window, adds a Ctrl+B key binding once the
 * window has loaded. Each press toggles the application resource "DataGridSelectionUnit" between
 * CellOrRowHeader and FullRow, which changes anything bound to that resource.
 */
using Microsoft.Practices.Prism.Commands;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Microsoft.Practices.Prism.ViewModel;

namespace Common.Ext
{

    public class Shortcut : DependencyObject
    {
        #region 控制DataGrid单元格选择
        public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached(
     "Enable", typeof(bool), typeof(Shortcut), new FrameworkPropertyMetadata(false,
              new PropertyChangedCallback(OnChanged)
          ));
        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }
        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        /// <summary>
        /// Only Window targets are handled, and only a change to true subscribes. Setting the
        /// property back to false removes nothing, and each later change to true adds one more
        /// binding. Any exception here is swallowed.
        /// </summary>
        private static void OnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                Window Wd = obj as Window;
                if (Wd != null)
                {
                    if ((bool?)obj.GetValue(EnableProperty) == true)
                    {
                        Wd.Loaded += wd_Loaded;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        private static void wd_Loaded(object sender, RoutedEventArgs e)
        {
            var window = sender as Window;
            var keyBinding = new KeyBinding();
            keyBinding.Gesture = new KeyGesture(Key.B, ModifierKeys.Control);
            // The command handler is static, so the shortcut acts on the shared application
            // resource rather than on this window.
            keyBinding.Command = new DelegateCommand(CtrlB);
            window.InputBindings.Add(keyBinding);
        }

        private static void CtrlB()
        {
            // A missing resource, or one that is not a DataGridSelectionUnit, gives null, so the
            // first press sets CellOrRowHeader.
            var selectMode = Application.Current.Resources["DataGridSelectionUnit"] as DataGridSelectionUnit?;
            if (selectMode == DataGridSelectionUnit.CellOrRowHeader)
                Application.Current.Resources["DataGridSelectionUnit"] = DataGridSelectionUnit.FullRow;
            else
                Application.Current.Resources["DataGridSelectionUnit"] = DataGridSelectionUnit.CellOrRowHeader;
        }
        #endregion
    }
}
