/*
 * Envelope for JSON replies that maps the lowercase status, data and message fields. DataRequest
 * treats missing Data as failure and throws with Message.
 */
using Newtonsoft.Json;
using System;

namespace Common
{
    public class Result<T>
    {
        [JsonProperty("status")]
        public String Status
        {
            get;
            set;
        }

        [JsonProperty("data")]
        public T Data
        {
            get;
            set;
        }

        [JsonProperty("message")]
        public String Message
        {
            get;
            set;
        }

        public const String SUCCESS = "success";
        public const String ERROR = "error";
    }
}
