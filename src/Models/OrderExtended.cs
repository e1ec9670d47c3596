/*
 * Shape of the JSON stored in ApiOrder.extend, holding card information.
 */
namespace MobileAppManager.Models
{
    public class OrderExtended
    {
        public GlobalModel.CreditCardInfo cardinfo { get; set; }
    }
}
