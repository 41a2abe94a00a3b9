// Stand-in for the client of the outside member payment platform that the checkout bill asks for a
// member's points and balance (PayService.GetRechargeBillInfo, PayRequest, CacheData). The platform
// can't be had here; this plain stand-in holds no member transactions and no cache definitions, so
// it answers with empty result tables (one per transaction status) and no cache id.
using System.Collections.Generic;
using System.Data;

namespace LanlaRia.PrintService.Core.Common
{
    public class PayRequest
    {
        private readonly Dictionary<string, string> keyString = new Dictionary<string, string>();

        /// <summary>Query keys and their SQL values (cfrid, lrid, status, cache16).</summary>
        public Dictionary<string, string> KeyString { get { return keyString; } }
    }

    public class PayService
    {
        // The platform's transaction statuses: original, pre-settled, confirmed, reversed, day-closed.
        private const int StatusCount = 5;

        public DataSet GetRechargeBillInfo(int pageIndex, PayRequest request)
        {
            DataSet result = new DataSet();
            for (int i = 0; i < StatusCount; i++)
            {
                DataTable table = result.Tables.Add("Status" + i);
                foreach (string column in new[] { "cfbalance", "cfexchange", "lexchange", "cfpoint", "lpoint" })
                {
                    table.Columns.Add(column, typeof(int));
                }
                table.Columns.Add("number", typeof(string));
            }
            return result;
        }
    }

    public static class CacheData
    {
        /// <summary>The platform's cache definition id for a name; none are defined here.</summary>
        public static int GetCacheFromCacheName(string cacheName)
        {
            return 0;
        }
    }
}
