namespace MobileAppManager.Models
{
    /// <summary>
    /// Links a customer to a location.
    /// </summary>
    public class AddressLocation
    {
        public int AddressLocationId { get; set; }
        public int CustomerId { get; set; }
    }
}
