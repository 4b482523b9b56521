// Stand-in for the operation-centre server that the client calls under /dms-operation-center/:
// a small HTTP server that does that server's work for those calls only. It seeds users,
// addresses and stations from the JSON files beside it and keeps changes in memory.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace DmsServer
{
    public class Program
    {
        private const string Root = "/dms-operation-center/";
        private static readonly DateTime Epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        private static List<JObject> users;
        private static List<JObject> addresses;
        private static List<JObject> stations;

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:5000/";
            users = Load("users.json");
            addresses = Load("addresses.json");
            stations = Load("stations.json");

            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                object reply;
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    var request = string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body);
                    reply = new { status = "success", data = Handle(context.Request.Url.AbsolutePath, context.Request.Headers["key"], context.Request.Headers["secret"], request) };
                }
                catch (Exception ex)
                {
                    reply = new { status = "error", message = ex.Message };
                }
                string json = JsonConvert.SerializeObject(reply);
                Console.WriteLine(context.Request.Url.AbsolutePath + " " + json.Length);
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static List<JObject> Load(string file)
        {
            return JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file))).Cast<JObject>().ToList();
        }

        /// <summary>
        /// Returns the reply's data; an error is thrown with its message.
        /// </summary>
        private static object Handle(string path, string key, string secret, JObject request)
        {
            if (path == Root + "user/login")
            {
                JObject user = users.FirstOrDefault(u => Same(u, request, "workStation") && Same(u, request, "account") && Same(u, request, "password"));
                if (user == null)
                {
                    throw new Exception("站点、账号或密码错误");
                }
                return new { account = user["account"], permission = user["permission"], workStationId = user["workStationId"] };
            }

            string account = key == null ? null : WebUtility.UrlDecode(key);
            string password = secret == null ? null : WebUtility.UrlDecode(secret);
            if (!users.Any(u => (string)u["account"] == account && (string)u["password"] == password))
            {
                throw new Exception("未登录");
            }

            switch (path)
            {
                case Root + "delivery-station/query":
                    return QueryStations(request);
                case Root + "delivery-station/update":
                    return UpdateStation(request);
                case Root + "delivery-station/delete":
                    if (stations.RemoveAll(s => (long)s["id"] == (long?)request["id"]) == 0)
                    {
                        throw new Exception("网点不存在");
                    }
                    return 1;
                case Root + "address/query":
                    return addresses.Where(a => (int?)a["pid"] == (int?)request["pid"]).ToList();
                default:
                    throw new Exception("未知的请求 " + path);
            }
        }

        private static bool Same(JObject a, JObject b, string name)
        {
            return (string)a[name] == (string)b[name];
        }

        private static List<JObject> QueryStations(JObject request)
        {
            IEnumerable<JObject> found = stations;
            long? id = (long?)request["id"];
            if (id != null)
            {
                found = found.Where(s => (long)s["id"] == id);
            }
            else
            {
                foreach (string name in new[] { "code", "name", "city", "postcode", "contactNumber", "contactEmail" })
                {
                    string value = (string)request[name];
                    if (!string.IsNullOrEmpty(value))
                    {
                        found = found.Where(s => ((string)s[name] ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0);
                    }
                }
                string status = (string)request["status"];
                if (!string.IsNullOrEmpty(status))
                {
                    found = found.Where(s => (string)s["status"] == status);
                }
                string startTime = (string)request["startTime"];
                if (!string.IsNullOrEmpty(startTime))
                {
                    DateTime start = DateTime.Parse(startTime);
                    found = found.Where(s => Time(s) >= start);
                }
                string endTime = (string)request["endTime"];
                if (!string.IsNullOrEmpty(endTime))
                {
                    DateTime end = DateTime.Parse(endTime).AddDays(1);
                    found = found.Where(s => Time(s) < end);
                }
            }
            int offset = (int?)request["offset"] ?? 1;
            int limit = (int?)request["limit"] ?? 50;
            return found.Skip(offset - 1).Take(limit).ToList();
        }

        private static DateTime Time(JObject station)
        {
            return Epoch.AddMilliseconds((long)station["time"]);
        }

        /// <summary>
        /// A null id adds a station; a known one replaces the fields that the request gives.
        /// </summary>
        private static long UpdateStation(JObject request)
        {
            var record = (JObject)request.DeepClone();
            record.Remove("postcodeList");
            record.Remove("id");
            if (request["postcodeList"] is JArray postcodes)
            {
                record["supportPostcode"] = string.Join(",", postcodes.Select(p => (string)p["postcode"]));
            }
            long? id = (long?)request["id"];
            if (id == null)
            {
                id = stations.Select(s => (long)s["id"]).DefaultIfEmpty(0).Max() + 1;
                record["id"] = id;
                record["time"] = (long)(DateTime.Now - Epoch).TotalMilliseconds;
                stations.Add(record);
                return id.Value;
            }
            JObject station = stations.FirstOrDefault(s => (long)s["id"] == id);
            if (station == null)
            {
                throw new Exception("网点不存在");
            }
            foreach (JProperty field in record.Properties())
            {
                station[field.Name] = field.Value;
            }
            return id.Value;
        }
    }
}
