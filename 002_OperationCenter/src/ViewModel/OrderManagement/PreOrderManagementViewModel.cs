/*
 * Empty view model for pre-order management, with no properties or commands; it only inherits
 * NotificationObject.
 */
namespace OperationCenter.ViewModel.OrderManagement
{
    public class PreOrderManagementViewModel:Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        public PreOrderManagementViewModel()
        {
        }
    }
}
