/*
 * Describes a catalogue product with pricing, origin, fabric and packing details, and its set of
 * attribute variants.
 */
namespace MobileAppManager.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Product
    {
        public Product()
        {
            // The attribute set starts empty, so variants can be added to a new product directly.
            this.ProductAttribs = new HashSet<ProductAttrib>();
        }
    
        public int ProductId { get; set; }
        public string ItemCode { get; set; }
        public string UPC { get; set; }
        /// <summary>
        /// BasicPrice and Msrp are nullable, unlike OrderCart.BasicPrice, so copying into a cart
        /// line has to handle null.
        /// </summary>
        public Nullable<decimal> BasicPrice { get; set; }
        public string COO { get; set; }
        public string FabricContent { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string PackGroup { get; set; }
        public string OrderQty { get; set; }
        public Nullable<decimal> Msrp { get; set; }
        public string ImageUrl { get; set; }
    
        public virtual ICollection<ProductAttrib> ProductAttribs { get; set; }
    }
}
