/*
 * Prints a purchase order on one page from an ApiOrder. The page has the company header from
 * application config, a date and PO block at the top right, and bill-to and ship-to addresses side
 * by side. Below them come an item table built from the order's JSON cart, totals, a memo and a
 * decoded signature image. PrintPurchaseOrder attaches PrintPage to the document's PrintPage event
 * and starts printing. The layout is tracked by a running vertical position that moves down by a
 * fixed line height, and errors are written to the console rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using MobileAppManager.Models;

public class PrintHelper
{
    public static void PrintPurchaseOrder(ApiOrder order)
    {
        PrintDocument pd = new PrintDocument();
        // The lambda captures the order, because the event handler itself receives only the sender
        // and the event arguments.
        pd.PrintPage += (sender, e) => PrintPage(sender, e, order);

        try
        {
            // No PrinterSettings are set, so output goes to the default printer; failures such as
            // having no printer are caught and logged.
            pd.Print();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Printing error: " + ex.Message);
        }
    }

    private static void PrintPage(object sender, PrintPageEventArgs e, ApiOrder order)
    {
        float leftMargin = 50;
        float topMargin = 50;
        float lineHeight = 20;

        // Adjust printing start position for right-aligned info
        float rightX = e.PageBounds.Width - leftMargin * 2 + leftMargin - 200;

        // Columns widths
        float[] colWidths = { 90, 100, 100, 220 , 70, 50, 80 };

        // Both fonts are disposed when the handler ends; the brushes and pens used are shared
        // system objects and are not disposed.
        using (Font font = new Font("Arial", 10))
        using (Font boldFont = new Font("Arial", 10, FontStyle.Bold))
        {
            float yPos = topMargin;

            // === Company Header ===
            e.Graphics.DrawString(MobileAppManager.GlobalModel.ApplicationConfig.CompanyName, boldFont, Brushes.Black, leftMargin, yPos);
            yPos += lineHeight;
            e.Graphics.DrawString(MobileAppManager.GlobalModel.ApplicationConfig.AddressLine1, font, Brushes.Black, leftMargin, yPos);
            yPos += lineHeight;
            e.Graphics.DrawString(MobileAppManager.GlobalModel.ApplicationConfig.AddressLine2, font, Brushes.Black, leftMargin, yPos);
            yPos += lineHeight;
            e.Graphics.DrawString($"Tel: {MobileAppManager.GlobalModel.ApplicationConfig.PhoneNo}", font, Brushes.Black, leftMargin, yPos);

            // === Top Right PO Info ===
            float infoY = topMargin;
            e.Graphics.DrawString($"Date: {DateTime.Now:yyyy-MM-dd}", font, Brushes.Black, rightX, infoY);
            infoY += lineHeight;
            // When the order has no ship date, today's date is printed.
            e.Graphics.DrawString($"Ship: {(order.shipdate ?? DateTime.Now):yyyy-MM-dd}", font, Brushes.Black, rightX, infoY);
            infoY += lineHeight;
            e.Graphics.DrawString($"PO Number: {order.ponumber}", boldFont, Brushes.Black, rightX, infoY);

            // yPos is still on the phone line, so moving two lines leaves one blank line before
            // the addresses.
            yPos += lineHeight * 2;

            // === Bill To / Ship To ===
            float billToWidth = colWidths.Sum() * 0.5f;
            // The column widths sum to 710, so the bill-to block is 355 wide and the ship-to
            // column starts at 50 + 355 + 20 = 425.
            float shipToX = leftMargin + billToWidth + 20;

            // Addresses are matched by id; when there is no match, or Customer is null, the result
            // is null and those lines print empty.
            var billTo = order.Customer?.Addresses.FirstOrDefault(x => x.AddressId == order.billingid);
            var shipTo = order.Customer?.Addresses.FirstOrDefault(x => x.AddressId == order.shipid);

            // Bill To
            e.Graphics.DrawString("Bill To:", boldFont, Brushes.Black, leftMargin, yPos);
            yPos += lineHeight;

            e.Graphics.DrawString(order.Customer?.CompanyName, font, Brushes.Black, leftMargin, yPos);
            yPos += lineHeight;

            e.Graphics.DrawString(billTo?.Address1, font, Brushes.Black, leftMargin, yPos);
            yPos += lineHeight;

            e.Graphics.DrawString(billTo?.Address2, font, Brushes.Black, leftMargin, yPos);
            yPos += lineHeight;

            // Without a billing address this prints only the comma and the space.
            e.Graphics.DrawString($"{billTo?.City}, {billTo?.State} {billTo?.Zipcode}", font, Brushes.Black, leftMargin, yPos);

            // Ship To
            float shipY = yPos - lineHeight * 4;
            // After four increments, shipY starts four lines above yPos, which is the "Bill To:"
            // row, so both columns begin level.
            e.Graphics.DrawString("Ship To:", boldFont, Brushes.Black, shipToX, shipY);
            shipY += lineHeight;

            e.Graphics.DrawString(order.Customer?.CompanyName, font, Brushes.Black, shipToX, shipY);
            shipY += lineHeight;

            // Each ship-to field falls back to the billing field on its own, so a partial shipping
            // address can mix with billing parts.
            e.Graphics.DrawString(shipTo?.Address1 ?? billTo?.Address1, font, Brushes.Black, shipToX, shipY);
            shipY += lineHeight;

            e.Graphics.DrawString(shipTo?.Address2 ?? billTo?.Address2, font, Brushes.Black, shipToX, shipY);
            shipY += lineHeight;

            e.Graphics.DrawString($"{shipTo?.City ?? billTo?.City}, {shipTo?.State ?? billTo?.State} {shipTo?.Zipcode ?? billTo?.Zipcode}", font, Brushes.Black, shipToX, shipY);


            // yPos is still on the bill-to city line; two lines leave a gap before the table.
            yPos += lineHeight * 2;

            // === Table Header ===
            float tableX = leftMargin;
            string[] headers = { "ItemCode", "Color", "Category", "Description", "Price", "Qty", "SubTotal" };

            // The gray band spans the full 710-wide table behind the header text.
            e.Graphics.FillRectangle(Brushes.LightGray, tableX, yPos, colWidths.Sum(), lineHeight);

            tableX = leftMargin;
            for (int i = 0; i < headers.Length; i++)
            {
                e.Graphics.DrawString(headers[i], boldFont, Brushes.Black, tableX, yPos);
                tableX += colWidths[i];
            }

            yPos += lineHeight;


            // === Table Rows ===
            var cart = JsonConvert.DeserializeObject<List<OrderCart>>(order.cartdata);
            // The totals are accumulated while the rows are drawn, so the summary matches exactly
            // the rows printed.
            int totalQty = 0;
            decimal totalAmount = 0m;

            foreach (var item in cart)
            {
                tableX = leftMargin;
                // An int quantity times a decimal price, e.g. 3 × 12.50 gives 37.50.
                decimal lineTotal = item.Qty * item.BasicPrice;
                totalQty += item.Qty;
                totalAmount += lineTotal;

                string desc = item.Description ?? "";
                // Descriptions longer than 26 characters are cut to 24 plus "...", which gives 27
                // characters; 26 or fewer are kept whole.
                desc = desc.Length > 26 ? desc.Substring(0, 24) + "..." : desc;

                e.Graphics.DrawString(item.ItemCode, font, Brushes.Black, tableX, yPos);
                tableX += colWidths[0];
                e.Graphics.DrawString(item.AttributeName, font, Brushes.Black, tableX, yPos);
                tableX += colWidths[1];
                e.Graphics.DrawString(item.Category, font, Brushes.Black, tableX, yPos);
                tableX += colWidths[2];
                e.Graphics.DrawString(desc, font, Brushes.Black, tableX, yPos);
                tableX += colWidths[3];
                // F2 always shows two decimals, e.g. 5 prints as $5.00.
                e.Graphics.DrawString($"${item.BasicPrice:F2}", font, Brushes.Black, tableX, yPos);
                tableX += colWidths[4];
                e.Graphics.DrawString($"{item.Qty}", font, Brushes.Black, tableX, yPos);
                tableX += colWidths[5];
                e.Graphics.DrawString($"${lineTotal:F2}", font, Brushes.Black, tableX, yPos);

                yPos += lineHeight;
            }

            // === Summary Line ===
            yPos += lineHeight / 2;
            // The separator sits half a line below the last row, and the totals start half a line
            // below it.
            e.Graphics.DrawLine(Pens.Black, leftMargin, yPos, leftMargin + colWidths.Sum(), yPos);
            yPos += lineHeight / 2;

            // "Total:" goes under the Description column at 50 + 510 = 560; the quantity follows
            // at 630 and the amount at 680, lining up with the Qty and SubTotal columns.
            float totalX = leftMargin + colWidths.Take(4).Sum();
            e.Graphics.DrawString("Total:", boldFont, Brushes.Black, totalX, yPos);
            totalX += colWidths[4];
            e.Graphics.DrawString($"{totalQty}", boldFont, Brushes.Black, totalX, yPos);
            totalX += colWidths[5];
            e.Graphics.DrawString($"${totalAmount:F2}", boldFont, Brushes.Black, totalX, yPos);

            yPos += lineHeight * 2;

            // === Memo & Signature Section ===
            float memoWidth = colWidths.Sum() * 0.5f;
            // This uses the same x of 425 as the ship-to column, so the signature lines up under
            // it.
            float signatureX = leftMargin + memoWidth + 20;

            // Memo (bottom-left)
            e.Graphics.DrawString("Memo:", boldFont, Brushes.Black, leftMargin, yPos);
            yPos += lineHeight;
            string memoText = order.memo ?? "";
            e.Graphics.DrawString(memoText, font, Brushes.Black, leftMargin, yPos);

            // Signature (bottom-right)
            float sigY = yPos - lineHeight;
            // sigY is one line above yPos, the same row as "Memo:".
            e.Graphics.DrawString("Signature:", boldFont, Brushes.Black, signatureX, sigY);
            sigY += lineHeight;

            // An empty signature leaves blank space under the label.
            if (!string.IsNullOrEmpty(order.signature))
            {
                try
                {
                    string base64 = order.signature;
                    // A data-URI prefix is removed by taking the text after the first comma,
                    // leaving only the Base64 payload.
                    if (base64.Contains(","))
                        base64 = base64.Split(',')[1];

                    using (var ms = new MemoryStream(Convert.FromBase64String(base64)))
                    using (var sigImg = Image.FromStream(ms))
                    {
                        float sigHeight = 60;
                        // The height is fixed at 60 and the width keeps the aspect ratio, e.g. a
                        // 300×100 image is drawn 180 wide.
                        float sigWidth = (float)sigImg.Width / sigImg.Height * sigHeight;
                        e.Graphics.DrawImage(sigImg, signatureX, sigY, sigWidth, sigHeight);
                    }
                }
                catch (Exception ex)
                {
                    // Invalid Base64 or image data is caught here, and placeholder text is drawn
                    // instead of the image.
                    Console.WriteLine("Signature error: " + ex.Message);
                    e.Graphics.DrawString("(Invalid signature)", font, Brushes.Black, signatureX, sigY);
                }
            }
            // This moves 70 below the signature's top, 10 past the 60-high image, whether or not
            // an image was drawn.
            sigY += 70;
            // The print timestamp uses hyphens between the hour, minute and second.
            e.Graphics.DrawString(DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"), font, Brushes.Black, signatureX, sigY);
        }
    }
}
