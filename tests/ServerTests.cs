using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MobileAppManager.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MobileAppManager.Tests
{
    public class ServerTests
    {
        public static string Order(int customerId, string memo = "", int billingid = 0, int shipid = 0, string signature = null)
        {
            return JsonConvert.SerializeObject(new
            {
                Customer = new { CustomerId = customerId },
                billingid,
                shipid,
                memo,
                signature,
                cart = new[]
                {
                    new { ItemCode = "A1", AttributeName = "Red", Description = "Cotton shirt", BasicPrice = 12.5m, Qty = 3 },
                    new { ItemCode = "B2", AttributeName = "Green", Description = "Linen scarf", BasicPrice = 8m, Qty = 2 }
                }
            });
        }

        [Fact]
        public void RootAnswersAndOptionsGiveCors()
        {
            Assert.Equal("Simple server started!", TestApp.Send("GET", "/", null));
            var client = new WebClient();
            TestApp.Send("OPTIONS", "/api/customer/C001", "", client);
            Assert.Equal("*", client.ResponseHeaders["Access-Control-Allow-Origin"]);
        }

        [Fact]
        public void ConfigGivesActiveSaleFieldOfLowestPositionAndTierFails()
        {
            Assert.Equal("SHOW", (string)TestApp.Json("GET", "/api/config/SALE")["standerfields"][0]["FieldValue"]);
            Assert.False((bool)TestApp.Json("GET", "/api/config/TIER")["success"]);
        }

        [Fact]
        public void CustomerByCodeHasAddressesAndContacts()
        {
            var customer = TestApp.Json("GET", "/api/customer/C001")["data"];
            Assert.Equal("Acme Traders", (string)customer["CompanyName"]);
            Assert.Equal(new[] { "12 Elm Road", "99 Dock Street" }, customer["addresses"].Select(x => (string)x["Address1"]).OrderBy(x => x));
            Assert.Equal("Ann Lee", (string)customer["contacts"][0]["Name"]);

            var unknown = TestApp.Json("GET", "/api/customer/C999");
            Assert.False((bool)unknown["success"]);
            Assert.Equal("No customer found", (string)unknown["data"]);
        }

        [Fact]
        public void CustomerSearchLooksInNameAddressAndContact()
        {
            string[] Codes(string search) => TestApp.Json("GET", "/api/customer/?search=" + search)["data"].Select(x => (string)x["Code"]).ToArray();
            Assert.Equal(new[] { "C002" }, Codes("Blue"));
            Assert.Equal(new[] { "C001" }, Codes("Dock%20Street"));
            Assert.Equal(new[] { "C002" }, Codes("zed%40blue"));
            Assert.Equal(new[] { "C001", "C002" }, Codes("a"));

            var none = TestApp.Json("GET", "/api/customer/?search=nobody");
            Assert.False((bool)none["success"]);
            Assert.Equal("No customer found", (string)none["data"]);
        }

        [Fact]
        public void CustomerPostEchoesAndDeleteIsNotImplemented()
        {
            Assert.Equal("Posted Co", (string)TestApp.Json("POST", "/api/customer/x", "{\"CompanyName\":\"Posted Co\"}")["data"]["CompanyName"]);
            Assert.Equal("delete not implemented yet", (string)TestApp.Json("DELETE", "/api/customer/1")["data"]);
        }

        [Fact]
        public void ProductSearchByAllItemsBarcodeAndNone()
        {
            Assert.Equal(new[] { "A1", "B2" }, TestApp.Json("GET", "/api/product/?search=all")["data"].Select(x => (string)x).OrderBy(x => x));

            var items = TestApp.Json("GET", "/api/product/?search=item=A1,B2")["data"];
            Assert.Equal(JTokenType.Null, items["selecteditemid"].Type);
            var variants = items["items"].ToDictionary(x => (string)x["ItemCode"], x => x["attribs"].Select(a => (string)a["Barcode"]).OrderBy(a => a).ToArray());
            Assert.Equal(new[] { "A1-BLU", "A1-RED" }, variants["A1"]);
            Assert.Equal(new[] { "B2-GRN" }, variants["B2"]);

            var byBarcode = TestApp.Json("GET", "/api/product/?search=B2-GRN")["data"];
            Assert.Equal("B2", (string)byBarcode["items"].Single()["ItemCode"]);
            Assert.Equal((int)byBarcode["items"][0]["attribs"][0]["ProductAttrbId"], (int)byBarcode["selecteditemid"]);

            Assert.Equal("No product found", (string)TestApp.Json("GET", "/api/product/?search=nothing")["addmsg"]);
        }

        [Fact]
        public void OrderIsStoredWithCartTotalsAndListedInMainWindow()
        {
            var answer = TestApp.Json("POST", "/api/order/", Order(1));
            Assert.True((bool)answer["success"]);
            var ponumber = (string)answer["data"];
            Assert.Matches(new Regex(@"^SHOW-\d{10}$"), ponumber);

            using (var db = new MobileAppDBEntities())
            {
                var order = db.ApiOrders.Single(x => x.ponumber == ponumber);
                Assert.Equal(53.5m, order.totalAmount);
                Assert.Equal(5, order.totalCnt);
                Assert.Equal(2, order.totalStyle);
            }

            var grid = TestApp.Form.Controls.OfType<DataGridView>().Single();
            var rows = (System.Collections.Generic.List<ApiOrderDTO>)TestApp.Form.Invoke(new System.Func<object>(() => grid.DataSource));
            var row = rows.Single(x => x.PONumber == ponumber);
            Assert.Equal("Acme Traders", row.Customer);
            Assert.Equal(53.5m, row.Amount);
            Assert.Equal(5, row.TotalQty);
        }

        [Fact]
        public void OrderWithoutCustomerFails()
        {
            var answer = TestApp.Json("POST", "/api/order/", "{\"cart\":[]}");
            Assert.False((bool)answer["success"]);
            Assert.Contains("Object reference", (string)answer["data"]);
        }
    }
}
