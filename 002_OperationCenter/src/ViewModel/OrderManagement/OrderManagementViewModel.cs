/*
 * Empty view model for order management, with no properties or commands; it only inherits
 * NotificationObject.
 */
namespace OperationCenter.ViewModel.OrderManagement
{
    public class OrderManagementViewModel:Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        public OrderManagementViewModel()
        {

        }
    }
}
