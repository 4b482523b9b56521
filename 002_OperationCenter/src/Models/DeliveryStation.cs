namespace OperationCenter.Models
{
    /// <summary>
    /// A delivery station as the server's JSON record holds it (camelCase keys: code, storeSize,
    /// ...). Coordinate is "longitude,latitude"; SupportPostcode and Weekday are comma lists.
    /// </summary>
    public class DeliveryStation
    {
        public long? Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string StoreSize { get; set; }
        public string Country { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string Addr { get; set; }
        public string Coordinate { get; set; }
        public string Postcode { get; set; }
        public string ContactPerson { get; set; }
        public string ContactNumber { get; set; }
        public string ContactEmail { get; set; }
        public string Bank { get; set; }
        public string BankAccount { get; set; }
        public string Time { get; set; }
        public string Status { get; set; }
        public string OpenTime { get; set; }
        public string CloseTime { get; set; }
        public string SupportPostcode { get; set; }
        public string Weekday { get; set; }
        public string Memo1 { get; set; }
        public string Memo2 { get; set; }
    }
}
