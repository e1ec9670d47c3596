using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace MobileAppManager.Tests
{
    /// <summary>
    /// Needs stubs/printer.sh: the default printer writes each job as a PDF to $PRINTER_OUT
    /// (/tmp/po.pdf if unset).
    /// </summary>
    public class PrintTests
    {
        static string PrintedText(string expected)
        {
            var pdf = Environment.GetEnvironmentVariable("PRINTER_OUT") ?? "/tmp/po.pdf";
            for (var i = 0; i < 60; i++, Thread.Sleep(500))
            {
                if (!File.Exists(pdf))
                    continue;
                var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", $"-layout {pdf} -") { RedirectStandardOutput = true, UseShellExecute = false });
                var text = pdftotext.StandardOutput.ReadToEnd();
                if (text.Contains(expected))
                    return text;
            }
            throw new TimeoutException("no printed page holds " + expected);
        }

        [Fact]
        public void PrintedOrderHoldsBillToShipToAndCartLines()
        {
            TestApp.Json("GET", "/api/customer/C001");
            var memo = "memo " + Guid.NewGuid().ToString("N").Substring(0, 8);
            var order = ServerTests.Order(1, memo, billingid: 1, shipid: 2, signature: "not base64!");
            Assert.True((bool)TestApp.Json("POST", "/api/order/", order)["success"]);

            var text = PrintedText(memo);
            Assert.Matches(@"12 Elm Road +99 Dock Street", text);
            Assert.Matches(@"Portland, OR 97201 +Salem, OR 97301", text);
            Assert.Matches(@"A1 +Red +Cotton shirt +\$12\.50", text);
            Assert.Contains("(Invalid signature)", text);
        }
    }
}
