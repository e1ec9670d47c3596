/*
 * Describes a customer with identifying codes and names, optional sales type and tier bytes,
 * timestamps, and collections of its orders, contacts and addresses.
 */
namespace MobileAppManager.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Customer
    {
        /// <summary>
        /// All four collections start empty, so a new customer can take orders, contacts, address
        /// locations or addresses without null checks.
        /// </summary>
        public Customer()
        {
            this.ApiOrders = new HashSet<ApiOrder>();
            this.Contacts = new HashSet<Contact>();
            this.AddressLocations = new HashSet<AddressLocation>();
            this.Addresses = new HashSet<Address>();
        }
    
        public int CustomerId { get; set; }
        public string Code { get; set; }
        public string Dba { get; set; }
        public string License { get; set; }
        public string CompanyName { get; set; }
        public Nullable<byte> SalesType { get; set; }
        public Nullable<byte> CustomerTierLevel { get; set; }
        /// <summary>
        /// CreatedOn is non-nullable and holds DateTime.MinValue until set, while ModifiedOn may
        /// stay null.
        /// </summary>
        public System.DateTime CreatedOn { get; set; }
        public Nullable<System.DateTime> ModifiedOn { get; set; }
    
        public virtual ICollection<ApiOrder> ApiOrders { get; set; }
        public virtual ICollection<Contact> Contacts { get; set; }
        public virtual ICollection<AddressLocation> AddressLocations { get; set; }
        public virtual ICollection<Address> Addresses { get; set; }
    }
}
