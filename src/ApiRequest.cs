/*
 * Sends authenticated JSON requests to a host's /api/ endpoints and parses each reply into an
 * APIResult. The host URL and credentials are kept in static fields loaded from application
 * settings. UpdateApiParam must be called after those settings change, or later requests keep
 * using the old values. GetData and PostData both build their request with BasicRequest, which
 * writes any POST body before the response is read.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;


namespace MobileAppManager
{
    public class ApiRequest
    {
        /// <summary>
        /// These static fields are read once, when the class is first used, and do not follow later
        /// settings changes on their own.
        /// </summary>
        private static string ApiKey = MobileAppManager.Properties.Settings.Default.key;
        private static string ApiPassCode = MobileAppManager.Properties.Settings.Default.pass;
        private static string RequestUrl = GlobalModel.GetHostUrl();

        public static void UpdateApiParam()
        {
            ApiKey = Properties.Settings.Default.key;
            ApiPassCode = Properties.Settings.Default.pass;
            RequestUrl = GlobalModel.GetHostUrl();
        }


        /// <summary>
        /// Returns a request that has not been sent yet; for POST the body is already written, so
        /// callers only call GetResponseAsync. The method check is case-sensitive, and any other
        /// method sends no body.
        /// </summary>
        public async static Task<WebRequest> BasicRequest(string command, object reqdata, string method = "POST")
        {

            var url = RequestUrl + "/api/" + command;

            var webreq = WebRequest.Create(url);

            // The Basic authorization value is the key and pass code joined by a colon, then
            // Base64-encoded.
            var plainToken = ApiKey + ":" + ApiPassCode;
            var token = Convert.ToBase64String(Encoding.Default.GetBytes(plainToken));

            webreq.Headers["Authorization"] = "Basic " + token;
            webreq.ContentType = "application/json";
            webreq.Method = method;


            if (method == "POST")
            {
                byte[] sendData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reqdata));
                // The length is the UTF-8 byte count, not the character count, and must be set
                // before the request stream is opened.
                webreq.ContentLength = sendData.Length;
                Stream postStream = await webreq.GetRequestStreamAsync();
                postStream.Write(sendData, 0, sendData.Length);
                postStream.Close();
            }


            return webreq;
        }

        public async static Task<APIResult> GetData(string requrl)
        {
            var req = await BasicRequest(requrl, null, "GET");

            // GetResponseAsync throws a WebException for error HTTP statuses, so failures reach
            // the caller as exceptions rather than as an APIResult.
            using (var resp = await req.GetResponseAsync())
            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
            {
                return (APIResult)JsonConvert.DeserializeObject(reader.ReadToEnd(), typeof(APIResult));
            }
        }

        public async static Task<APIResult> PostData(string requrl, object data = null)
        {
            var req = await BasicRequest(requrl, data);

            using (var resp = await req.GetResponseAsync())
            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
            {
                return (APIResult)JsonConvert.DeserializeObject(reader.ReadToEnd(), typeof(APIResult));
            }
        }

        /// <summary>
        /// Builds the path config/{configName} and fetches it with GET.
        /// </summary>
        public async static Task<APIResult> GetConfig(string configName)
        {
            return await GetData($"config/{configName}");
        }
    }

}
