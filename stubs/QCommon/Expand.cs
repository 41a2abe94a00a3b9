// Stand-in for the outside QCommon library: only the ToSqlValue extension the print forms call.
using System;
using System.Globalization;

namespace QCommon.Expand
{
    public static class ObjectExpand
    {
        /// <summary>A value as it stands in SQL text: numbers plain, text quoted with ' doubled.</summary>
        public static string ToSqlValue(this object value)
        {
            if (value == null || value is DBNull) { return "NULL"; }
            if (value is string || value is DateTime || value is char)
            {
                string text = value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : value.ToString();
                return "'" + text.Replace("'", "''") + "'";
            }
            if (value is bool) { return (bool)value ? "1" : "0"; }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
