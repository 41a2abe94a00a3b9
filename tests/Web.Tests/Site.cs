using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;

// Some tests switch a system setting for a moment; the classes run one after another so none sees another's switch.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Web.Tests
{
    /// <summary>Requests to the running site and reads of its database, shared by the web tests.</summary>
    public static class Site
    {
        private static readonly string Base = Environment.GetEnvironmentVariable("WEB_BASE") ?? ConfigurationManager.AppSettings["SiteBase"];
        private static readonly string ConnectionString = Environment.GetEnvironmentVariable("DB_PORT") == null
            ? ConfigurationManager.AppSettings["DBConnectionString"]
            : ConfigurationManager.AppSettings["DBConnectionString"].Replace("14330", Environment.GetEnvironmentVariable("DB_PORT"));

        /// <summary>A client that keeps the session cookie between requests, as a browser does.</summary>
        public static HttpClient NewClient()
        {
            return new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Base) };
        }

        public static HttpResponseMessage Get(HttpClient client, string path)
        {
            return client.GetAsync(path).Result;
        }

        /// <summary>Posts the form fields (name, value, name, value, ...) as a browser form does.</summary>
        public static string Post(HttpClient client, string path, params string[] fields)
        {
            var body = new StringBuilder();
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                if (body.Length > 0) { body.Append('&'); }
                body.Append(Uri.EscapeDataString(fields[i])).Append('=').Append(Uri.EscapeDataString(fields[i + 1]));
            }
            var content = new StringContent(body.ToString(), Encoding.UTF8, "application/x-www-form-urlencoded");
            return client.PostAsync(path, content).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The first column of the first row, with the values as @p0, @p1, ...</summary>
        public static object Scalar(string sql, params object[] values)
        {
            using (var conn = new SqlConnection(ConnectionString))
            {
                var cmd = new SqlCommand(sql, conn);
                for (int i = 0; i < values.Length; i++) { cmd.Parameters.AddWithValue("@p" + i, values[i]); }
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }
    }
}
