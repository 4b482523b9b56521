namespace OperationCenter.Models.Platform
{
    /// <summary>
    /// One postcode of a station's delivery area, as the update endpoint takes it.
    /// </summary>
    public class DeliveryStationPostcode
    {
        public string postcode { get; set; }
    }
}
