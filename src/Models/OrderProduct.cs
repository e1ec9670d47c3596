/*
 * Links one order to one product attribute by id, with a pack count and references to both sides.
 */
namespace MobileAppManager.Models
{
    public class OrderProduct
    {
        public int OrderProductId { get; set; }
        public int orderid { get; set; }
        public int ProductAttrbId { get; set; }
        public int Pack { get; set; }
    
        public virtual ApiOrder ApiOrder { get; set; }
        public virtual ProductAttrib ProductAttrib { get; set; }
    }
}
