using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using MobileAppManager;
using MobileAppManager.Models;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileAppManager.Tests
{
    /// <summary>
    /// Starts the program once, as Program.Main does, on port 18080 and a fresh test database
    /// (App.config of this project) holding two customers, two products and the SALE fields.
    /// </summary>
    static class TestApp
    {
        static readonly Lazy<MainForm> form = new Lazy<MainForm>(Start);

        public static MainForm Form => form.Value;

        static MainForm Start()
        {
            Properties.Settings.Default.port = 18080;
            using (var db = new MobileAppDBEntities())
            {
                db.Database.EnsureDeleted();
                db.Database.EnsureCreated();
                db.AddRange(
                    new BasicFieldSelect { FieldKey = "SALE", FieldValue = "OLD", Position = 1, IsActive = false },
                    new BasicFieldSelect { FieldKey = "SALE", FieldValue = "SHOW", Position = 2, IsActive = true },
                    new BasicFieldSelect { FieldKey = "SALE", FieldValue = "LATE", Position = 3, IsActive = true });
                var acme = new Customer { Code = "C001", CompanyName = "Acme Traders", CreatedOn = DateTime.Now };
                acme.Addresses.Add(new Address { Address1 = "12 Elm Road", Address2 = "Suite 4", City = "Portland", State = "OR", Zipcode = "97201", IsBilling = true });
                acme.Addresses.Add(new Address { Address1 = "99 Dock Street", City = "Salem", State = "OR", Zipcode = "97301", ContactName = "Bob Ray" });
                acme.Contacts.Add(new Contact { Name = "Ann Lee", Email = "ann@acme.test", Phone = "555-1111" });
                var blue = new Customer { Code = "C002", CompanyName = "Blue Shop", CreatedOn = DateTime.Now };
                blue.Addresses.Add(new Address { Address1 = "7 Harbor Way", City = "Austin", State = "TX", Zipcode = "73301" });
                blue.Contacts.Add(new Contact { Name = "Zed Quinn", Email = "zed@blue.test" });
                var shirt = new Product { ItemCode = "A1", UPC = "111000", BasicPrice = 12.5m, Description = "Cotton shirt" };
                shirt.ProductAttribs.Add(new ProductAttrib { AttribLevel = 1, Barcode = "A1-RED", AttributeName = "Red" });
                shirt.ProductAttribs.Add(new ProductAttrib { AttribLevel = 1, Barcode = "A1-BLU", AttributeName = "Blue" });
                shirt.ProductAttribs.Add(new ProductAttrib { AttribLevel = 2, Barcode = "A1-RED-S", AttributeName = "Red S" });
                var scarf = new Product { ItemCode = "B2", UPC = "222000", BasicPrice = 8m, Description = "Linen scarf" };
                scarf.ProductAttribs.Add(new ProductAttrib { AttribLevel = 1, Barcode = "B2-GRN", AttributeName = "Green" });
                scarf.ProductAttribs.Add(new ProductAttrib { AttribLevel = 2, Barcode = "B2-GRN-L", AttributeName = "Green L" });
                db.AddRange(acme, blue, shirt, scarf);
                db.SaveChanges();
            }

            var main = new MainForm();
            var thread = new Thread(() => Application.Run(main)) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            WaitForPort(Properties.Settings.Default.port);
            while (GlobalModel.MainFormInstance == null)
                Thread.Sleep(100);
            return main;
        }

        public static void WaitForPort(int port)
        {
            for (var i = 0; i < 300; i++)
            {
                try
                {
                    using (new TcpClient("localhost", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("nothing listens on port " + port);
        }

        public static string Send(string method, string path, string body, WebClient client = null)
        {
            _ = Form;
            client = client ?? new WebClient();
            var url = "http://localhost:" + Properties.Settings.Default.port + path;
            return method == "GET" ? client.DownloadString(url) : client.UploadString(url, method, body);
        }

        public static JObject Json(string method, string path, string body = "")
        {
            return JObject.Parse(Send(method, path, body));
        }
    }
}
