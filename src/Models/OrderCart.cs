/*
 * One line of ApiOrder.cart, carrying product details such as price, item code and barcode next to
 * the chosen attribute, pack, quantity and subtotal.
 */
namespace MobileAppManager.Models
{
    public class OrderCart
    {
        public string AttributeName { get; set; }
        public int Pack { get; set; }
        public int ProductId { get; set; }
        public decimal BasicPrice { get; set; }
        public int ProductAttrbId { get; set; }
        public string Category { get; set; }
        public decimal SubTotal { get; set; }
        /// <summary>
        /// OrderQty is a string, matching Product.OrderQty, while Qty is an int.
        /// </summary>
        public string OrderQty { get; set; }
        public string COO { get; set; }
        public string Barcode { get; set; }
        public string FabricContent { get; set; }
        public string Description { get; set; }
        public int Qty { get; set; }
        public string PackGroup { get; set; }
        public string ItemCode { get; set; }
    }
}
