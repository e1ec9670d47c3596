/*
 * Holds one order's fields, its customer and product lines, a cart list, and an extend JSON string
 * that extendJson maps to and from OrderExtended.
 */
namespace MobileAppManager.Models
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    
    public class ApiOrder
    {
        public ApiOrder()
        {
            // Starting with an empty set lets callers add order products without a null check;
            // cart has no such default and stays null until assigned.
            this.OrderProducts = new HashSet<OrderProduct>();
        }
    
        public int orderid { get; set; }
        public int CustomerId { get; set; }
        public int showid { get; set; }
        public int shipid { get; set; }
        public int billingid { get; set; }
        public string memo { get; set; }
        public string ponumber { get; set; }
        public Nullable<System.DateTime> shipdate { get; set; }
        public string signature { get; set; }
        public string cartdata { get; set; }
        public Nullable<decimal> totalAmount { get; set; }
        public Nullable<int> totalCnt { get; set; }
        public Nullable<int> totalStyle { get; set; }
        public string extend { get; set; }
    
        public virtual ICollection<OrderProduct> OrderProducts { get; set; }
        public virtual Customer Customer { get; set; }
    
        public List<OrderCart> cart { get; set; }
        public OrderExtended extendJson
        {
            get
            {
                // Each read deserializes a new object, so edits made to it do not reach extend
                // until the object is assigned back; a null or empty extend is parsed as "{}".
                return (OrderExtended)JsonConvert.DeserializeObject(string.IsNullOrEmpty(extend) ? "{}" : extend, typeof(OrderExtended));
            }
            set
            {
                extend = JsonConvert.SerializeObject(value);
            }
        }
    }
}
