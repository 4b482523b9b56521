namespace OperationCenter.ViewModel
{
    /// <summary>
    /// The edit view model with no station yet: saving posts a null id, which adds a station.
    /// </summary>
    public class DeliveryStationAddViewModel : DeliveryStationEditViewModel
    {
    }
}
