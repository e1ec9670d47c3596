// Stand-in for the company's central API, which cannot be had here. Started as
// "mono CentralApi.exe PORT KEY PASS", it serves http://localhost:PORT/: a request whose Basic
// header is not KEY:PASS gets 401; a POST stores its JSON body under the path and answers an
// APIResult holding it; a GET answers what is stored under the path, or 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace CentralApi
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var expected = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(args[1] + ":" + args[2]));
            var stored = new Dictionary<string, string>();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://localhost:{args[0]}/");
            listener.Start();
            while (true)
            {
                var context = listener.GetContext();
                var path = context.Request.Url.AbsolutePath;
                string answer = null;
                if (context.Request.Headers["Authorization"] != expected)
                {
                    context.Response.StatusCode = 401;
                }
                else if (context.Request.HttpMethod == "POST")
                {
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    answer = stored[path] = "{\"Code\":200,\"Message\":\"Stored " + path + "\",\"Data\":" + body + "}";
                }
                else if (!stored.TryGetValue(path, out answer))
                {
                    context.Response.StatusCode = 404;
                }

                if (answer != null)
                {
                    var data = Encoding.UTF8.GetBytes(answer);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                context.Response.Close();
            }
        }
    }
}
