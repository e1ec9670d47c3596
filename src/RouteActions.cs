/*
 * Registers the HTTP routes of a small embedded server (SimpleHttp) that a mobile client calls for
 * configuration, customer lookup, product lookup and order submission, answering each with JSON.
 * Every route pairs an OPTIONS handler, which only adds CORS headers, with the real handler, which
 * also calls WithCORS before writing its body. All handlers share one static database context, so
 * reads and the order insert go through the same tracked entity set. A posted order is saved,
 * printed and then reported to the main form through Invoke, because the request runs off the UI
 * thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MobileAppManager.Helper;
using MobileAppManager.Models;
using Newtonsoft.Json;
using SimpleHttp;

namespace MobileAppManager
{
    internal class RouteActions
    {
        /// <summary>
        /// One context instance serves every route and every request for the life of the process,
        /// so entities loaded by earlier requests stay tracked in it.
        /// </summary>
        public static MobileAppDBEntities db = new MobileAppDBEntities();

        /// <summary>
        /// Handlers take effect only once this method has added them to the route table; each
        /// Route.Add pairs a path pattern with a lambda and an HTTP method.
        /// </summary>
        public static void RouteSetting()
        {
            Route.Add("/", (req, res, props) =>
            {
                res.AsText("Simple server started!", "text/html");
            }, "GET");

            //help managing cors in client
            Route.Add("/", (req, res, props) =>
            {
                // Browser preflight requests reach this OPTIONS handler, which returns the CORS
                // headers with an empty body so the real request is allowed to follow.
                res.WithCORS();
                res.AsText("", "text/html");
            }, "OPTIONS");

            Route.Add("/api/config/SALE", (req, res, props) =>
            {
                res.WithCORS();
                res.AsText("", "text/html");
            }, "OPTIONS");

            Route.Add("/api/config/SALE", (req, res, props) =>
            {
                res.WithCORS();
                // The configured selected field is wrapped in a one-element array under
                // standerfields, while selectedfield and both version values are sent as empty
                // strings.
                var jsonData = new
                {
                    success = true,
                    selectedfield = "",
                    standerfields = new[] { GlobalModel.ApplicationConfig.selectedfield },
                    currentversion = "",
                    latestversion = ""
                };

                res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
            }, "GET");


            Route.Add("/api/config/TIER", (req, res, props) =>
            {
                res.WithCORS();
                res.AsText("", "text/html");
            }, "OPTIONS");

            Route.Add("/api/config/TIER", (req, res, props) =>
            {
                res.WithCORS();
                var jsonData = new
                {
                    success = false,                    
                    data = "",
                    target = "",
                    addmsg = ""
                };

                res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
            }, "GET");

            Route.Add("/api/customer/{id}", (req, res, props) =>
            {
                res.WithCORS();
                res.AsText("", "text/html");
            }, "OPTIONS");

            Route.Add("/api/customer/{id}", (req, res, props) =>
            {
                res.WithCORS();

                string search = null;
                // success starts false and is set to true only once at least one customer id has
                // been found.
                GlobalModel.JsonResultData jsonData = new GlobalModel.JsonResultData()
                {
                    success = false,
                    type = "",
                    target = "",
                    addmsg = ""
                };
                // The value captured by {id} is split into a path part and query pairs, so one
                // segment can carry either a customer code or a search query.
                var idvalue = props.ContainsKey("id") ? props["id"] : string.Empty;
                var (path, query) = RouteHelper.ParsePathAndQuery(idvalue);
                query.TryGetValue("search", out search);

                var mergedids = new int[0];
                // Code lookup applies only when there is no search parameter and the path is
                // non-empty with no '?'; for example, a plain value such as C100 matches Code
                // exactly, while a value with search=smith goes to the text search.
                var bycode = search == null && (!string.IsNullOrEmpty(path) && path.IndexOf("?") < 0);
                if (bycode)
                {
                    // Take(1) keeps at most one id, so even duplicate codes yield a single
                    // customer.
                    mergedids = db.Customers.Where(x => x.Code == path).Select(x => x.CustomerId).Take(1).ToArray();
                }
                else
                {
                    var customerids = db.Customers.Where(x => x.CompanyName.Contains(search)).Select(x => x.CustomerId).ToArray() ?? new int[0];
                    var addressids = db.Addresses.Where(x => x.Address1.Contains(search) || x.Address2.Contains(search) || x.ContactName.Contains(search) || x.ContactPhone.Contains(search) || x.Zipcode.Contains(search)).Select(x => x.CustomerId).ToArray() ?? new int[0];
                    var contactsid = db.Contacts.Where(x => x.Name.Contains(search) || x.Phone.Contains(search) || x.Email.Contains(search)).Select(x => x.CustomerId).ToArray() ?? new int[0];
                    // Ids from company names, address fields and contact fields are merged, and
                    // Distinct keeps a customer that matches in several tables counted once.
                    mergedids = customerids.Concat(addressids).Concat(contactsid).Distinct().ToArray();
                }


                if (mergedids.Length == 0)
                {
                    jsonData.data = "No customer found";
                    res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
                    return;
                }

                jsonData.success = true;
                // With 73 ids this reads "Total 73 customers found. Only 50 displays"; with one id
                // it reads "Total 1 customer found. " with the plural s and the limit note left
                // out.
                jsonData.addmsg = $"Total {mergedids.Length} customer{(mergedids.Length > 1 ? "s" : "")} found. {(mergedids.Length > 50 ? "Only 50 displays" : "")}";

                // Filtering, sorting and the 50-row limit run in the query; AsEnumerable moves the
                // nested address and contact projection into memory, and the second OrderBy keeps
                // the company-name order after it.
                var returnData = db.Customers.Where(x => mergedids.Contains(x.CustomerId))
                    .OrderBy(x => x.CompanyName).Take(50).AsEnumerable()
                    .Select(x => new
                {
                    x.CustomerId,
                    x.CompanyName,
                    x.Code,
                    x.Dba,
                    x.License,
                    x.CustomerTierLevel,
                    addresses = x.Addresses.Select(a => new {
                        a.AddressId,
                        a.Address1,
                        a.Address2,
                        a.City,
                        a.State,
                        a.IsBilling,
                        a.LocationName,
                        a.Zipcode,
                        a.ContactName,
                        a.ContactPhone,
                        a.Country
                    }).ToArray(),
                    contacts = x.Contacts.Select(a => new
                    {
                        a.ContactId,
                        a.Email,
                        a.Name,
                        a.Fax,
                        a.Phone,
                        a.Title
                    }),
                    x.CreatedOn,
                    x.ModifiedOn,
                    x.SalesType,
                }).OrderBy(x => x.CompanyName).ToArray();

                if (bycode)
                {
                    // A code lookup returns a single customer object instead of an array, so the
                    // client gets one shape per lookup mode.
                    jsonData.data = returnData.FirstOrDefault();
                }
                else
                {
                    jsonData.data = returnData;
                }

                res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
            }, "GET");

            Route.Add("/api/customer/{id}", (req, res, props) =>
            {
                res.WithCORS();
                GlobalModel.JsonResultData jsonData = new GlobalModel.JsonResultData()
                {
                    success = true,
                    type = "",
                    target = "",
                    addmsg = ""
                };
                using (var reader = new System.IO.StreamReader(req.InputStream, req.ContentEncoding))
                {
                    var jsonString = reader.ReadToEnd();
                    var customer = JsonConvert.DeserializeObject(jsonString, typeof(Customer));
                    jsonData.data = customer;
                    res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
                }
            }, "POST");



            Route.Add("/api/customer/{id}", (req, res, props) =>
            {
                res.WithCORS();
                GlobalModel.JsonResultData jsonData = new GlobalModel.JsonResultData()
                {
                    success = false,
                    type = "",
                    data = "delete not implemented yet",
                    target = "",
                    addmsg = ""
                };

                res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
            }, "DELETE");

            Route.Add("/api/product/{id}", (req, res, props) =>
            {
                res.WithCORS();
                res.AsText("", "text/html");
            }, "OPTIONS");
            //searchable by ItemCode or UPC
            Route.Add("/api/product/{id}", (req, res, props) =>
            {
                res.WithCORS();                
                // Item2 is the query part of the parsed id value; the path part is not used by
                // this route.
                var querystring = RouteHelper.ParsePathAndQuery(props.ContainsKey("id") ? props["id"] : string.Empty).Item2;
                querystring.TryGetValue("search", out var search);
                querystring.TryGetValue("tierid", out var tierid);
                try
                {
                    Convert.ToInt32(tierid);
                }
                catch (Exception)
                {
                    //do nothing
                }

                GlobalModel.JsonResultData jsonData = new GlobalModel.JsonResultData()
                {
                    success = true,
                    type = "",
                    target = "",
                    addmsg = ""
                };

                // Only attribute rows at level 1 are searched and listed; the query is refined
                // below before it runs.
                var attribs = db.ProductAttribs.Where(x => x.AttribLevel == 1);                                

                int? selectedProductId = default(int?);

                if (!string.IsNullOrEmpty(search) )
                {
                    if(search == "all")
                    {
                        // search=all short-cuts the route and returns just the distinct item codes
                        // of every level-1 attribute.
                        jsonData.data = attribs.Select(x => x.Product.ItemCode).Distinct().ToArray();
                        res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
                        return;
                    }
                    else if (search.StartsWith("item="))
                    {
                        // Only the text between the first and second '=' is kept; for item=A1,B2
                        // this gives A1,B2, which becomes the codes A1 and B2.
                        var ss = search.Split('=')[1];
                        // Codes may be separated by a comma or by the character '\x01'.
                        var itemscodes = ss.Split(new char[] { ',', '\x01' });
                        attribs = attribs.Where(x => itemscodes.Contains(x.Product.ItemCode));
                    }
                    else
                    {
                        // A free-text search matches the barcode exactly but the item code,
                        // description and UPC by substring.
                        attribs = attribs
                        .Where(x => x.Barcode == search || x.Product.ItemCode.Contains(search) || x.Product.Description.Contains(search) || x.Product.UPC.Contains(search));
                    }
                    
                }

                // The id is set only when exactly one attribute row matches and holds that row's
                // ProductAttrbId; any other count leaves it null.
                selectedProductId = attribs.Count() == 1 ? attribs.Select(x => x.ProductAttrbId).FirstOrDefault() : default(int?);

                // Grouping in memory by product entity gives one entry per product, and each entry
                // lists all of that product's level-1 attributes, not only the rows that matched.
                var items = attribs.AsEnumerable().GroupBy(x => x.Product)
                    .Select(x => new
                    {
                        x.Key.ProductId,
                        x.Key.ItemCode,
                        x.Key.UPC,
                        x.Key.BasicPrice,
                        x.Key.Msrp,
                        x.Key.COO, x.Key.FabricContent,
                        x.Key.Description,
                        x.Key.PackGroup,
                        x.Key.OrderQty,
                        x.Key.Category,
                        x.Key.ImageUrl,
                        attribs = x.Key.ProductAttribs.Where(s => s.AttribLevel == 1)
                        .Select(s => new
                        {
                            s.ProductAttrbId,
                            s.AttribLevel,
                            s.AttributeName,
                            s.Barcode,
                            s.ImageUrl                            
                        })
                    })                    .ToArray();

                // Only the first 50 products are sent, while the count in addmsg below uses the
                // full result length.
                jsonData.data = new { selecteditemid = selectedProductId, items = items.Take(50)};
                jsonData.addmsg = items.Length == 0 ? "No product found" : $"Total {items.Length} product{(items.Length > 1 ? "s" : "")} found. {(items.Length > 50 ? "Only 50 displays" : "")}";
                res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
            }, "GET");

            

            Route.Add("/api/order/", (req, res, props) =>
            {
                res.WithCORS();
                res.AsText("", "text/html");
            }, "OPTIONS");

            Route.Add("/api/order/", (req, res, props) =>
            {
                res.WithCORS();
                GlobalModel.JsonResultData jsonData = new GlobalModel.JsonResultData()
                {
                    success = false,
                    type = "",
                    target = "",
                    addmsg = ""
                };
                using (var reader = new System.IO.StreamReader(req.InputStream, req.ContentEncoding))
                {
                    var jsonString = reader.ReadToEnd();

                    try
                    {
                        // Any failure while parsing, saving or printing lands in the catch below,
                        // so success stays false.
                        ApiOrder addorder = (ApiOrder)JsonConvert.DeserializeObject(jsonString, typeof(ApiOrder));
                        addorder.CustomerId = addorder.Customer.CustomerId;
                        // The PO number is the configured field value, a hyphen and ten digits of
                        // local month, day, hour, minute and second.
                        addorder.ponumber = GlobalModel.ApplicationConfig.selectedfield.FieldValue + "-" + DateTime.Now.ToString("MMddHHmmss");
                        // The cart list is stored as a JSON string in cartdata on the entity saved
                        // below.
                        addorder.cartdata = JsonConvert.SerializeObject(addorder.cart);

                        // A fresh entity copies the needed fields from the posted order and adds
                        // computed totals; a cart with 2 of item A at 10 and 3 of item A at 5
                        // gives totalAmount 35, totalCnt 5 and totalStyle 1.
                        var neworder = new ApiOrder()
                        {
                            billingid = addorder.billingid,
                            cartdata = addorder.cartdata,
                            CustomerId = addorder.CustomerId,
                            memo = addorder.memo,
                            ponumber = addorder.ponumber,
                            shipdate = addorder.shipdate,
                            shipid = addorder.shipid,
                            showid = addorder.showid,
                            signature = addorder.signature,
                            totalAmount = addorder.cart.Sum(x => x.Qty * x.BasicPrice),
                            totalCnt = addorder.cart.Sum(x => x.Qty),
                            totalStyle = addorder.cart.Select(x => x.ItemCode).Distinct().Count()
                        };

                        db.ApiOrders.Add(neworder);
                        // Saving comes before setting success and before printing, so the client
                        // only gets the PO number once the row has been written.
                        db.SaveChanges();
                        jsonData.success = true;
                        jsonData.data = neworder.ponumber;

                        //print
                        PrintHelper.PrintPurchaseOrder(neworder);
                        //on main form
                        if (GlobalModel.MainFormInstance != null)
                        {
                            // Invoke runs LoadData on the thread that owns the main form, because
                            // this handler runs on the server's request thread.
                            GlobalModel.MainFormInstance.Invoke(new Action(() => GlobalModel.MainFormInstance.LoadData()));
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // The deepest available message, up to two inner exceptions down, is sent
                        // back as data.
                        jsonData.data = ex?.InnerException?.InnerException?.Message ?? ex.InnerException?.Message ?? ex.Message;
                    }

                    // The response is written whether the order succeeded or failed, with success
                    // telling the two cases apart.
                    res.AsText(JsonConvert.SerializeObject(jsonData), "application/json");
                }
            }, "POST");


        }
    }
}
