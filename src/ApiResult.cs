/*
 * Holds the status code, message and untyped payload of each API reply.
 */
using Newtonsoft.Json;

namespace MobileAppManager
{
    public class APIResult
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
