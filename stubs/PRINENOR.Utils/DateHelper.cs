// Stand-in for the maker's DateHelper (PRINENOR.Utils / VA.Utils): the "no date" value that the web
// pages and the core store in date columns that are not set yet, and the minute-precision date text
// the dashboard pastes into its SQL filters.
using System;
using System.Globalization;

namespace PRINENOR.Utils
{
    public abstract class DateHelper
    {
        /// <summary>Stands for "no date" in a not-null datetime column (SQL Server's own zero date).</summary>
        public static readonly DateTime NULL_DATE = new DateTime(1900, 1, 1);

        /// <summary>yyyy-MM-dd HH:mm, a form SQL Server reads whatever its language setting.</summary>
        public static string GetLongTimeString_PrecisionToMinute(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
        }
    }
}
