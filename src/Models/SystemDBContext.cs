/*
 * Declares the Entity Framework context whose DbSet properties expose each table for querying and
 * saving. Entities reached only through navigation properties also join the model.
 */
using System.Web;
using System.Data.Entity;

namespace CMSCustomer.Models
{
    /// <summary>
    /// The base constructor gets no name here, so Entity Framework picks the connection and
    /// database by convention from this context type.
    /// </summary>
    public class SystemDBContext : DbContext
    {
        public DbSet<Customer> Customers { get; set; }
        public DbSet<TypeCustomer> TypeCustomers { get; set; }
        public DbSet<National> Nationals { get; set; }
        public DbSet<Area> Areas { get; set; }
        public DbSet<Continent> Continents { get; set; }
        public DbSet<Provider> Providers { get; set; }
        public DbSet<Hotel> Hotels { get; set; }
        public DbSet<TypeProvider> TypeProviders { get; set; }
        
        public DbSet<Upload_Image> Upload_Images { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Member> Members { get; set; }
        public DbSet<Manager_Role> Manager_Roles { get; set; }
        public DbSet<Manager_Role_Control> Manager_Roles_Controls { get; set; }
        public DbSet<Manager_Role_PQ> Manager_Roles_PQs { get; set; }
        public DbSet<Menu_General> Menu_Generals { get; set; }
        public DbSet<Hop_Dong_Khach_San> Hop_Dong_Khach_Sans { get; set; }
        public DbSet<Tour> Tours { get; set; }
        
        public DbSet<DichVu_Tour> DichVu_Tours { get; set; }
        public DbSet<Tin_Tuc_Noi_Bo> Tin_Tuc_Noi_Bos { get; set; }
    }
}
