// Stand-in for the SimpleHTTP library, which NuGet does not serve. Written from the calls that
// MobileAppManager makes: Route.Add, the AsText and WithCORS response helpers, and HttpServer.Listen
// for the start. "{name}" in a pattern takes the rest of the raw path and query.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SimpleHttp
{
    public static class Route
    {
        static readonly List<(Regex pattern, string method, Action<HttpListenerRequest, HttpListenerResponse, Dictionary<string, string>> action)> routes =
            new List<(Regex, string, Action<HttpListenerRequest, HttpListenerResponse, Dictionary<string, string>>)>();

        public static void Add(string pattern, Action<HttpListenerRequest, HttpListenerResponse, Dictionary<string, string>> action, string method = "GET")
        {
            var regex = "^" + Regex.Replace(Regex.Escape(pattern), @"\\\{(\w+)}", "(?<$1>.*)") + "$";
            routes.Add((new Regex(regex), method, action));
        }

        public static void OnHttpRequest(HttpListenerRequest request, HttpListenerResponse response)
        {
            foreach (var route in routes)
            {
                var match = route.pattern.Match(request.RawUrl);
                if (route.method != request.HttpMethod || !match.Success)
                    continue;

                var props = new Dictionary<string, string>();
                foreach (var name in route.pattern.GetGroupNames())
                    if (name != "0")
                        props[name] = match.Groups[name].Value;
                route.action(request, response, props);
                return;
            }
            response.StatusCode = 404;
            response.Close();
        }
    }

    public static class ResponseExtensions
    {
        public static void AsText(this HttpListenerResponse response, string text, string mime = "text/html")
        {
            var data = Encoding.UTF8.GetBytes(text);
            response.ContentType = mime;
            response.ContentEncoding = Encoding.UTF8;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        public static void WithCORS(this HttpListenerResponse response)
        {
            response.Headers["Access-Control-Allow-Origin"] = "*";
            response.Headers["Access-Control-Allow-Methods"] = "GET, POST, PUT, DELETE, OPTIONS";
            response.Headers["Access-Control-Allow-Headers"] = "Content-Type, Accept, Authorization";
        }
    }

    public static class HttpServer
    {
        /// <summary>
        /// Listens on the port on a background thread, handling one request at a time.
        /// </summary>
        public static void Listen(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://+:{port}/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    try
                    {
                        Route.OnHttpRequest(context.Request, context.Response);
                    }
                    catch (Exception)
                    {
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
