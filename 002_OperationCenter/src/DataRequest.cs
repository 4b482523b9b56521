using Common;
using System.Configuration;

namespace OperationCenter
{
    /// <summary>
    /// Hands each call to a Common.DataRequest on the server address of the host program's
    /// settings (appSettings key BaseUrl).
    /// </summary>
    public static class DataRequest
    {
        private static readonly Common.DataRequest Request = new Common.DataRequest(ConfigurationManager.AppSettings["BaseUrl"]);

        public static Result<R> Post<R>(string url, string json, int timeout = 60000)
        {
            return Request.Post<R>(url, json, timeout);
        }

        public static Result<R> Query<R>(string url, string json)
        {
            return Request.Query<R>(url, json);
        }
    }
}
