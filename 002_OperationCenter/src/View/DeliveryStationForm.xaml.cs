using OperationCenter.ViewModel;
using System.Windows.Controls;

namespace OperationCenter.View
{
    /// <summary>
    /// The station form that the add and edit windows hold, bound to a DeliveryStationEditViewModel.
    /// </summary>
    public partial class DeliveryStationForm : UserControl
    {
        public DeliveryStationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A new province loads its cities.
        /// </summary>
        private void Province_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as DeliveryStationEditViewModel)?.DeliveryStationAreaChangeCommand.Execute(null);
        }
    }
}
