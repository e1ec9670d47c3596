using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MobileAppManager.Tests
{
    /// <summary>
    /// ApiRequest against the CentralApi stand-in, started here with key "testkey" and pass "testpass".
    /// </summary>
    public class ApiRequestTests
    {
        static ApiRequestTests()
        {
            new Thread(() => CentralApi.Program.Main(new[] { "18090", "testkey", "testpass" })) { IsBackground = true }.Start();
            TestApp.WaitForPort(18090);
        }

        static void Settings(string pass)
        {
            Properties.Settings.Default.host = "http://localhost:18090";
            Properties.Settings.Default.key = "testkey";
            Properties.Settings.Default.pass = pass;
            ApiRequest.UpdateApiParam();
        }

        [Fact]
        public async Task PostedConfigComesBackAndUnknownPathIsNotFound()
        {
            Settings("testpass");
            await ApiRequest.PostData("config/SALE", new { FieldValue = "Café" });

            var result = await ApiRequest.GetConfig("SALE");
            Assert.Equal(200, result.Code);
            Assert.Equal("Café", (string)((JObject)result.Data)["FieldValue"]);

            var error = await Assert.ThrowsAsync<WebException>(() => ApiRequest.GetData("config/NEVER"));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
        }

        [Fact]
        public async Task WrongPassIsRefused()
        {
            Settings("wrong");
            var error = await Assert.ThrowsAsync<WebException>(() => ApiRequest.GetConfig("SALE"));
            Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)error.Response).StatusCode);
        }
    }
}
