/*
 * One attribute variant of a product, with its own barcode and image, linked back to its product
 * and to the order lines that use it.
 */
namespace MobileAppManager.Models
{
    using System;
    using System.Collections.Generic;
    
    public class ProductAttrib
    {
        public ProductAttrib()
        {
            // The empty set avoids null checks when adding order lines.
            this.OrderProducts = new HashSet<OrderProduct>();
        }
    
        public int ProductAttrbId { get; set; }
        public int ProductId { get; set; }
        public Nullable<int> AttribLevel { get; set; }
        public string Barcode { get; set; }
        public string AttributeName { get; set; }
        public string ImageUrl { get; set; }
    
        public virtual ICollection<OrderProduct> OrderProducts { get; set; }
        public virtual Product Product { get; set; }
    }
}
