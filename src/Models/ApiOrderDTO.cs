/*
 * Flat summary of one order, with the customer as a string, amount and quantity totals, and two
 * boolean status flags.
 */
namespace MobileAppManager.Models
{
    public class ApiOrderDTO
    {
        public int OrderId { get; set; }
        public string Customer { get; set; }
        public string PONumber { get; set; }
        public decimal Amount { get; set; }
        public int TotalQty { get; set; }
        public bool CardExist { get; set; }
        public bool ServerUploaded { get; set; }
    }
}
