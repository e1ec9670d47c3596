using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.EntityFrameworkCore;
using MobileAppManager.Models;
using MobileAppManager.Properties;
using SimpleHttp;

namespace MobileAppManager
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            using (var db = new MobileAppDBEntities())
            {
                db.Database.EnsureCreated();
                GlobalModel.ApplicationConfig = new GlobalModel.AppConfig()
                {
                    CompanyName = Settings.Default.CompanyName,
                    AddressLine1 = Settings.Default.AddressLine1,
                    AddressLine2 = Settings.Default.AddressLine2,
                    PhoneNo = Settings.Default.PhoneNo,
                    selectedfield = db.BasicFieldSelects.Where(x => x.FieldKey == "SALE" && x.IsActive).OrderBy(x => x.Position).FirstOrDefault()
                };
            }

            RouteActions.RouteSetting();
            HttpServer.Listen(Settings.Default.port);
            GlobalModel.MainFormInstance = this;
            LoadData();
        }

        /// <summary>
        /// Fills the order list from the database, with a context of its own: RouteActions.db
        /// serves the server's thread.
        /// </summary>
        public void LoadData()
        {
            using (var db = new MobileAppDBEntities())
            {
                dataGridView1.DataSource = db.ApiOrders.Include(x => x.Customer).OrderBy(x => x.orderid).AsEnumerable()
                    .Select(x => new ApiOrderDTO()
                    {
                        OrderId = x.orderid,
                        Customer = x.Customer.CompanyName,
                        PONumber = x.ponumber,
                        Amount = x.totalAmount ?? 0,
                        TotalQty = x.totalCnt ?? 0,
                        CardExist = x.extendJson.cardinfo != null
                    }).ToList();
            }
        }
    }
}
