using System;
using System.Collections.Generic;

namespace MobileAppManager.Helper
{
    public class RouteHelper
    {
        /// <summary>
        /// Splits "path?name=value&amp;..." into the path and the decoded name=value pairs.
        /// </summary>
        public static (string path, Dictionary<string, string> query) ParsePathAndQuery(string value)
        {
            var parts = value.Split(new[] { '?' }, 2);
            var query = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (var pair in parts[1].Split('&'))
                {
                    var nameValue = pair.Split(new[] { '=' }, 2);
                    query[Decode(nameValue[0])] = nameValue.Length > 1 ? Decode(nameValue[1]) : "";
                }
            }
            return (parts[0], query);
        }

        static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
