using MobileAppManager.Models;

namespace MobileAppManager
{
    /// <summary>
    /// State shared by the whole program: the main form, the configuration read at start, and the
    /// shapes of the JSON answers.
    /// </summary>
    public static class GlobalModel
    {
        public static MainForm MainFormInstance { get; set; }
        public static AppConfig ApplicationConfig { get; set; }

        public static string GetHostUrl()
        {
            return Properties.Settings.Default.host;
        }

        /// <summary>
        /// Company lines from the settings, and the active SALE field of lowest Position.
        /// </summary>
        public class AppConfig
        {
            public string CompanyName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string PhoneNo { get; set; }
            public BasicFieldSelect selectedfield { get; set; }
        }

        public class JsonResultData
        {
            public bool success { get; set; }
            public string type { get; set; }
            public object data { get; set; }
            public string target { get; set; }
            public string addmsg { get; set; }
        }

        public class CreditCardInfo
        {
            public string cardnumber { get; set; }
            public string expirydate { get; set; }
            public string firstname { get; set; }
            public string lastname { get; set; }
        }
    }
}
