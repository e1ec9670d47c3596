namespace MobileAppManager.Models
{
    using Microsoft.EntityFrameworkCore;
    using System.Configuration;
    using System.Linq;
    
    /// <summary>
    /// The database context, on PostgreSQL. The connection string is named MobileAppDBEntities in
    /// App.config. Customers and ProductAttribs load their related rows with them.
    /// </summary>
    public class MobileAppDBEntities : DbContext
    {
        public IQueryable<Customer> Customers => Set<Customer>().Include(x => x.Addresses).Include(x => x.Contacts);
        public IQueryable<ProductAttrib> ProductAttribs => Set<ProductAttrib>().Include(x => x.Product).ThenInclude(x => x.ProductAttribs);
        public DbSet<Address> Addresses { get; set; }
        public DbSet<Contact> Contacts { get; set; }
        public DbSet<ApiOrder> ApiOrders { get; set; }
        public DbSet<BasicFieldSelect> BasicFieldSelects { get; set; }
    
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["MobileAppDBEntities"].ConnectionString);
        }
    
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ApiOrder>().HasKey(x => x.orderid);
            modelBuilder.Entity<ApiOrder>().Ignore(x => x.cart).Ignore(x => x.extendJson);
            modelBuilder.Entity<ProductAttrib>().HasKey(x => x.ProductAttrbId);
            modelBuilder.Entity<OrderProduct>().HasOne(x => x.ApiOrder).WithMany(x => x.OrderProducts).HasForeignKey(x => x.orderid);
            modelBuilder.Entity<OrderProduct>().HasOne(x => x.ProductAttrib).WithMany(x => x.OrderProducts).HasForeignKey(x => x.ProductAttrbId);
        }
    }
}
