/*
 * Posts JSON to endpoints under a base URL and turns the JSON replies into Result objects or
 * DataTables. Every public call goes through the private Post, which adds optional key and secret
 * headers taken from ApplicationRuntime.Environment, sends the body, reads the whole reply as
 * UTF-8 and writes one Markdown-style debug log entry covering the request, the reply, any error
 * and the elapsed time. Query and Post<R> differ only in whether that log holds the full reply
 * text or just its length. QueryForDataTable builds columns from the reply's column metadata,
 * optionally typed from Java class names, appends caller columns, then copies rows by position.
 */
using Common.Ext.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using NLog;
using System.Net;
using System.IO;
using System.Web;
using Newtonsoft.Json;

namespace Common
{
    public class DataRequest
    {
        /// <summary>
        /// Joined to each relative url by plain string concatenation, so one of the two must supply
        /// the separating slash.
        /// </summary>
        public string BaseUrl
        {
            get;
            set;
        }

        private Logger Logger { get; } = LogManager.GetCurrentClassLogger();

        public DataRequest(string baseUrl)
        {
            this.BaseUrl = baseUrl;
        }

        /// <summary>
        /// 根据查询语句获取架构，静态类型转换为强类型
        /// </summary>
        /// <param name="url"></param>
        /// <param name="json"></param>
        /// <param name="columns"></param>
        /// <param name="strict"></param>
        /// <returns></returns>
        public DataTable QueryForDataTable(String url, String json, DataColumn[] columns, bool strict)
        {
            StringBuilder logBuilder = new StringBuilder();
            logBuilder.AppendLine();

            // Goes through Query, so only the reply length is logged, with a 60000 ms timeout.
            Result<JSONTable> result = Query<JSONTable>(url, json, 60000);

            DataTable dataTable = new DataTable();

            // If the whole reply deserializes to null, the exception below is built with a null
            // message.
            JSONTable jsonTable = result?.Data;
            // An error reply carries no table; its message is what the caller gets.
            if (jsonTable == null) throw new Exception(result?.Message);
            // The metadata order fixes the column positions that row values are later matched to
            // by index.
            foreach (ColumnMeta meta in jsonTable.ColumnMeta)
            {
                // Without strict, the column gets DataTable's default string type.
                if (!strict)
                {
                    dataTable.Columns.Add(meta.Name);
                }
                else
                {
                    // In strict mode every JavaType must be set, since Equals is called on it;
                    // e.g. "java.lang.Integer" gives Int32, and any name not listed here gives
                    // String.
                    Type type = null;
                    if (meta.JavaType.Equals("java.lang.Short"))
                    {
                        type = typeof(Int16);
                    }
                    else if (meta.JavaType.Equals("java.lang.Integer"))
                    {
                        type = typeof(Int32);
                    }
                    else if (meta.JavaType.Equals("java.lang.Long"))
                    {
                        type = typeof(Int64);
                    }
                    else if (meta.JavaType.Equals("java.math.BigDecimal"))
                    {
                        type = typeof(Decimal);
                    }
                    else if (meta.JavaType.Equals("java.sql.Timestamp"))
                    {
                        type = typeof(DateTime);
                    }
                    else
                    {
                        type = typeof(String);
                    }
                    dataTable.Columns.Add(meta.Name, type);
                }
            }

            // Caller columns come after the reply's columns; rows only fill as many positions as
            // they hold values, so these extra columns keep their default values.
            if (columns != null && columns.Length > 0) dataTable.Columns.AddRange(columns);

            foreach (object[] row in jsonTable.Data)
            {
                DataRow dataRow = dataTable.NewRow();
                // Each row must hold no more values than the table has columns, or the indexer
                // throws.
                for (int i = 0; i < row.Length; i++)
                {
                    if (!strict)
                    {
                        dataRow[i] = row[i];
                    }
                    else
                    {
                        // Each value is passed with the target column's DataType to
                        // Utils.Converter.Convert, so the conversion follows the mapping chosen
                        // above.
                        dataRow[i] = Utils.Converter.Convert(row[i], dataTable.Columns[i].DataType);
                    }
                }
                dataTable.Rows.Add(dataRow);
            }

            logBuilder.AppendLine("```");
            // Only the row count is logged, never the table contents.
            logBuilder.AppendLine($"{dataTable?.Rows.Count} 条");
            logBuilder.AppendLine("```");
            Logger.Debug(logBuilder);
            return dataTable;
        }

        /// <summary>
        /// 根据查询语句获取架构，静态类型转换为强类型
        /// </summary>
        /// <param name="url"></param>
        /// <param name="json"></param>
        /// <param name="column"></param>
        /// <param name="strict"></param>
        /// <returns></returns>
        public DataTable QueryForDataTable(String url, String json, DataColumn column, bool strict)
        {
            // The single column is wrapped in a one-element array for the main overload.
            return QueryForDataTable(url, json, new DataColumn[] { column }, strict);
        }

        public DataTable QueryForDataTable(String url, String json, DataColumn[] columns)
        {
            // Leaves strict off, so every column is a string column.
            return QueryForDataTable(url, json, columns, false);
        }

        public DataTable QueryForDataTable(String url, String json, DataColumn column)
        {
            return QueryForDataTable(url, json, new DataColumn[] { column }, false);
        }

        public DataTable QueryForDataTable(String url, String json)
        {
            // The cast picks the array overload; a bare null would match both the DataColumn and
            // DataColumn[] overloads.
            return QueryForDataTable(url, json, (DataColumn[])null, false);
        }

        public DataTable QueryForDataTable(String url, String json, bool strict)
        {
            return QueryForDataTable(url, json, (DataColumn[])null, strict);
        }

        /// <summary>
        /// The log for this call records only the reply length; the reply must be JSON of the
        /// Result shape.
        /// </summary>
        public Result<R> Query<R>(String url, String json, int timeout = 60000)
        {
            String responseString = Post(url, json, timeout, false);
            Result<R> result = JsonConvert.DeserializeObject<Result<R>>(responseString);
            return result;
        }

        /// <summary>
        /// Same as Query, except that the full reply text is written to the debug log.
        /// </summary>
        public Result<R> Post<R>(String url, String json, int timeout = 60000)
        {
            String responseString = Post(url, json, timeout, true);
            Result<R> result = JsonConvert.DeserializeObject<Result<R>>(responseString);
            return result;
        }

        private String Post(String url, String json, int timeout, bool printResponse)
        {
            object key;
            object secret = null;
            // TryGetValue leaves the value null when the name is missing, which then skips the
            // matching header.
            ApplicationRuntime.Environment.TryGetValue("DataRequest.Key", out key);
            ApplicationRuntime.Environment.TryGetValue("DataRequest.Secret", out secret);

            // One start time serves both the log heading and the elapsed time computed in finally.
            DateTime now = DateTime.Now;
            StringBuilder logBuilder = new StringBuilder();
            logBuilder.AppendLine();
            logBuilder.AppendLine("---");
            // The backslashes escape the separators, so they appear literally whatever the
            // culture's date separators are.
            logBuilder.AppendLine("**POST " + now.ToString("yyyy\\-MM\\-dd\\ HH\\:mm\\:ss") + "** ");
            // Integer division shows whole seconds: 60000 gives 60 and 1500 gives 1.
            logBuilder.AppendLine($"提交内容（URL：{url}   超时设置：{timeout / 1000}秒）");
            logBuilder.AppendLine("```json");
            logBuilder.AppendLine(json);
            logBuilder.AppendLine("```");

            String responseString = string.Empty;
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + url);
            request.Accept = "application/json";
            request.ContentType = "application/json";
            request.Method = "POST";
            // Header values are URL-encoded as UTF-8 so non-ASCII characters can travel in a
            // header.
            if (key != null) request.Headers.Add("key", HttpUtility.UrlEncode(key as String, Encoding.GetEncoding("utf-8")));
            if (secret != null) request.Headers.Add("secret", HttpUtility.UrlEncode(secret as String, Encoding.GetEncoding("utf-8")));
            request.KeepAlive = true;
            request.Timeout = timeout;
            // With null or empty json, the POST goes out with no body and no ContentLength.
            if (!String.IsNullOrEmpty(json))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                // ContentLength counts UTF-8 bytes, not characters; a Chinese character takes
                // three bytes.
                request.ContentLength = bytes.Length;
                // Sending the body happens before the try, so a failure here propagates without
                // the log entry being written.
                using (Stream reqStream = request.GetRequestStream())
                {
                    reqStream.Write(bytes, 0, bytes.Length);
                    reqStream.Close();
                }
            }

            try
            {
                // HttpWebRequest throws WebException for error status codes, so those replies land
                // in the catch below.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    responseString = reader.ReadToEnd();
                }
                // The public wrappers choose between logging the full reply and logging only its
                // length.
                if (printResponse)
                {
                    logBuilder.AppendLine("响应内容");
                    logBuilder.AppendLine("```");
                    logBuilder.AppendLine(responseString);
                    logBuilder.AppendLine("```");
                }
                else
                {
                    logBuilder.AppendLine("响应内容");
                    logBuilder.AppendLine("```");
                    logBuilder.AppendLine($"字符串长度{responseString.Length}");
                    logBuilder.AppendLine("```");
                }
                return responseString;
            }
            catch (Exception ex)
            {
                logBuilder.AppendLine("异常信息");
                logBuilder.AppendLine("```");
                logBuilder.AppendLine(ex.Message);
                logBuilder.AppendLine("```");
                // The error message is logged, and the exception is passed on to the caller;
                // finally still writes the log entry.
                throw ex;
            }
            finally
            {
                // Only minutes and seconds are printed, so 75 seconds shows as 01分15秒 and whole
                // hours do not appear.
                TimeSpan timeSpan = DateTime.Now.Subtract(now).Duration();
                logBuilder.AppendLine("总共耗时 " + timeSpan.ToString("mm\\分ss\\秒"));
                // The whole exchange is written as one debug entry, on success and on failure
                // alike.
                Logger.Debug(logBuilder);
            }
        }
    }
}
