/*
 * Maps a stored TableType value, by case-insensitive name or number, to its Chinese label for the
 * two table kinds. There is no guard, so null or empty input throws.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class TableTypeConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            TableType statusId = (TableType)System.Enum.Parse(typeof(TableType), value.ToString(), true);
            switch (statusId)
            {
                case TableType.Santan: return "散台";
                case TableType.Baojian: return "包间";
                default: return value.ToString();
            }
        }
    }
}
