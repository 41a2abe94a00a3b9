/*
 * Maps a stored TableBizStatus, by name or number, to a free or occupied label. Null or empty
 * input throws, and numbers outside the two cases are echoed.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class TableBizStatusConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            TableBizStatus statusId = (TableBizStatus)System.Enum.Parse(typeof(TableBizStatus), value.ToString(), true);
            switch (statusId)
            {
                case TableBizStatus.Free: return "空闲";
                case TableBizStatus.InUsing: return "就餐中";
                default: return value.ToString();
            }
        }
    }
}
