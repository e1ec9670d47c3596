namespace MobileAppManager.Models
{
    /// <summary>
    /// One contact person of a customer.
    /// </summary>
    public class Contact
    {
        public int ContactId { get; set; }
        public int CustomerId { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Fax { get; set; }
        public string Phone { get; set; }
        public string Title { get; set; }
    }
}
