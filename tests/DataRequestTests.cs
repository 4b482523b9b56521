/*
 * Runs DataRequest against a LoopbackServer and checks both sides: the path, body and headers that
 * reach the server, and how the JSON reply becomes a Result or a typed DataTable. Session values
 * come from ApplicationRuntime.Environment, which the first test fills and then clears.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using Common;
using Xunit;

namespace Tests
{
    public class DataRequestTests
    {
        [Fact]
        public void PostSendsJsonWithSessionHeadersAndReadsResult()
        {
            // A space, Chinese text and "&" show the header encoding: UTF-8 bytes as lowercase
            // percent escapes, the space as "+".
            ApplicationRuntime.Environment["DataRequest.Key"] = "张 三";
            ApplicationRuntime.Environment["DataRequest.Secret"] = "a&b";
            try
            {
                using (var server = new LoopbackServer(200, "{\"status\":\"success\",\"data\":42,\"message\":\"ok\"}"))
                {
                    Result<int?> result = new DataRequest(server.BaseUrl).Post<int?>("/x/delete", "{\"id\":7}");

                    Assert.Equal(Result<int?>.SUCCESS, result.Status);
                    Assert.Equal(42, result.Data);
                    Assert.Equal("ok", result.Message);
                    Assert.Equal("/x/delete", server.Path);
                    Assert.Equal("{\"id\":7}", server.Body);
                    Assert.Equal("%e5%bc%a0+%e4%b8%89", server.Headers["key"]);
                    Assert.Equal("a%26b", server.Headers["secret"]);
                }
            }
            finally
            {
                // The next test expects no key header, so the shared environment must be empty
                // again; AssemblyInfo disables parallel runs, so the tests do not overlap.
                ApplicationRuntime.Environment.Clear();
            }
        }

        [Fact]
        public void ServerErrorReachesTheCaller()
        {
            using (var server = new LoopbackServer(500, "boom"))
            {
                // A 500 reply surfaces as a WebException, not as a Result with a failed status.
                Assert.Throws<WebException>(() => new DataRequest(server.BaseUrl).Query<int?>("/x", "{}"));
                // The request still reached the server; with an empty environment, no key header
                // was sent.
                Assert.Null(server.Headers["key"]);
            }
        }

        [Fact]
        public void QueryForDataTableTypesServerColumnsThenAppendsCallerColumns()
        {
            const string reply = "{\"status\":\"success\",\"data\":{\"columnMeta\":[" +
                "{\"name\":\"S\",\"javaType\":\"java.lang.Short\"},{\"name\":\"I\",\"javaType\":\"java.lang.Integer\"}," +
                "{\"name\":\"L\",\"javaType\":\"java.lang.Long\"},{\"name\":\"D\",\"javaType\":\"java.math.BigDecimal\"}," +
                "{\"name\":\"T\",\"javaType\":\"java.sql.Timestamp\"},{\"name\":\"X\",\"javaType\":\"java.util.UUID\"}]," +
                "\"data\":[[1,2,3,4.5,86400000,\"u\"],[null,null,null,null,null,null]]}}";
            using (var server = new LoopbackServer(200, reply))
            {
                DataTable table = new DataRequest(server.BaseUrl).QueryForDataTable("/q", "{}", new DataColumn("IsSelected", typeof(bool)), true);

                var columns = table.Columns.Cast<DataColumn>();
                Assert.Equal(new[] { "S", "I", "L", "D", "T", "X", "IsSelected" }, columns.Select(c => c.ColumnName));
                // Each Java type maps to its .NET counterpart; UUID becomes string, and the
                // caller's column is added last.
                Assert.Equal(new[] { typeof(short), typeof(int), typeof(long), typeof(decimal), typeof(DateTime), typeof(string), typeof(bool) },
                    columns.Select(c => c.DataType));
                DataRow row = table.Rows[0];
                Assert.Equal((short)1, row["S"]);
                Assert.Equal(4.5m, row["D"]);
                Assert.Equal(TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 2)), row["T"]);
                Assert.Equal("u", row["X"]);
                Assert.Equal(DBNull.Value, table.Rows[1]["T"]);
            }
        }
    }
}
