/*
 * Declares the order enums (order type, validity, business progress, change requests, item
 * progress and who opened the order) and converters that map a stored value to a Chinese label.
 * Each converter returns null or empty input unchanged and parses other input case-insensitively,
 * by member name or numeric string, through Enum.Parse. Numbers that parse but hit no case are
 * echoed back. OrderBizStatusConverter also offers an overload that wraps each label in a coloured
 * HTML font tag.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class Order
    {
        public Order() { }

        /// <summary>
        /// The values are not contiguous: 2 is not a member, so a stored "2" converts back to "2"
        /// rather than to a label.
        /// </summary>
        public enum OrderType
        {
            Dianneixiaofei = 1,//店内消费
            Waimai = 3//外卖订单
        }

        public enum OrderStatus
        {
            Valid = 1,
            Canceled = 2,
        }

        /// <summary>
        /// There are gaps at 4 and 7, so those numbers parse to undefined values and fall to each
        /// converter's default branch. Canceled sits last at 9, after Finished at 8.
        /// </summary>
        public enum OrderBizStatus
        {
            NewOrder = 1,
            Checked = 2,
            Processing = 3,
            Prepared = 5,
            Released = 6,
            Finished = 8,
            Canceled = 9,
        }

        public enum OrderChangeBizStatus
        {
            NewApply = 1,
            Checked = 2,
            Canceled = 3
        }

        /// <summary>
        /// These item-level numbers overlap the OrderBizStatus numbers with other meanings: item 2
        /// is Prepared, whereas order 2 is Checked. A value must therefore go through the converter
        /// for its own enum.
        /// </summary>
        public enum OrderItemBizStatus
        {
            Processing = 1,//占位
            Prepared = 2,//加工完毕
            Sendedout = 3,//上菜完毕
        }
        #region OrderManType
        public enum OrderManType{
            Employee =1,
            CustomerSelf = 2
        }
        #endregion
    }


    public class OrderConverter
    {
        #region OrderBizStatusConverter
        public class OrderBizStatusConverter
        {
            public static string Convert_Value_ToText(string value)
            {

                if (string.IsNullOrEmpty(value)) { return value; }

                // "5" and "prepared" both parse to Prepared. "4" parses to (OrderBizStatus)4 and
                // returns "4".
                Order.OrderBizStatus statusId = (Order.OrderBizStatus)System.Enum.Parse(typeof(Order.OrderBizStatus), value.ToString(), true);
                switch (statusId)
                {
                    case Order.OrderBizStatus.NewOrder: return "待确认";
                    case Order.OrderBizStatus.Checked: return "已确认";
                    case Order.OrderBizStatus.Processing: return "处理中";
                    case Order.OrderBizStatus.Prepared: return "加工完毕";
                    case Order.OrderBizStatus.Released: return "上菜完毕";
                    case Order.OrderBizStatus.Finished: return "已结账";
                    case Order.OrderBizStatus.Canceled: return "已作废";
                    default: return value.ToString();
                }
            }

            /// <summary>
            /// Uses the same mapping as the one-argument overload, but each defined case returns an
            /// HTML font element coloured by state: red for new, green for checked, orange for
            /// prepared and released, and light grey for canceled. Undefined numbers still come
            /// back as bare text, and showColor is not read.
            /// </summary>
            public static string Convert_Value_ToText(string value, bool showColor)
            {

                if (string.IsNullOrEmpty(value)) { return value; }

                Order.OrderBizStatus statusId = (Order.OrderBizStatus)System.Enum.Parse(typeof(Order.OrderBizStatus), value.ToString(), true);
                switch (statusId)
                {
                    case Order.OrderBizStatus.NewOrder: return "<font color='red'>待确认</font>";
                    case Order.OrderBizStatus.Checked: return "<font color='green'>已确认</font>";
                    case Order.OrderBizStatus.Processing: return "<font color='#000'>处理中</font>";
                    case Order.OrderBizStatus.Prepared: return "<font color='orange'>加工完毕</font>";
                    case Order.OrderBizStatus.Released: return "<font color='orange'>上菜完毕</font>";
                    case Order.OrderBizStatus.Finished: return "<font color='#000'>已结账</font>";
                    case Order.OrderBizStatus.Canceled: return "<font color='#bbb'>已作废</font>";
                    default: return value.ToString();
                }
            }
        }
        #endregion

        #region OrderTypeConverter
        public class OrderTypeConverter
        {
            public static string Convert_Value_ToText(string value)
            {

                if (string.IsNullOrEmpty(value)) { return value; }

                // Because names parse as well as numbers, "Waimai" or "waimai" gives the same
                // result as "3".
                Order.OrderType statusId = (Order.OrderType)System.Enum.Parse(typeof(Order.OrderType), value.ToString(), true);
                switch (statusId)
                {
                    case Order.OrderType.Dianneixiaofei: return "店内消费";
                    case Order.OrderType.Waimai: return "外卖订单";
                    default: return value.ToString();
                }
            }
        }
        #endregion

        #region OrderItemBizStatusConverter
        public class OrderItemBizStatusConverter
        {
            public static string Convert_Value_ToText(string value)
            {

                if (string.IsNullOrEmpty(value)) { return value; }
                Order.OrderItemBizStatus statusId = (Order.OrderItemBizStatus)System.Enum.Parse(typeof(Order.OrderItemBizStatus), value.ToString(), true);
                switch (statusId)
                {
                    case Order.OrderItemBizStatus.Processing: return "准备中";
                    case Order.OrderItemBizStatus.Prepared: return "准备完毕";
                    case Order.OrderItemBizStatus.Sendedout: return "上菜完毕";
                    default: return value.ToString();
                }
            }
        }
        #endregion

        #region OrderChangeBizStatusConverter
        public class OrderChangeBizStatusConverter
        {
            public static string Convert_Value_ToText(string value)
            {

                if (string.IsNullOrEmpty(value)) { return value; }

                Order.OrderChangeBizStatus statusId = (Order.OrderChangeBizStatus)System.Enum.Parse(typeof(Order.OrderChangeBizStatus), value.ToString(), true);
                switch (statusId)
                {
                    // NewApply and Checked reuse the labels of the order-level NewOrder and
                    // Checked cases, so the text alone does not show which enum it came from.
                    case Order.OrderChangeBizStatus.NewApply: return "待确认";
                    case Order.OrderChangeBizStatus.Checked: return "已确认";
                    case Order.OrderChangeBizStatus.Canceled: return "已撤销";
                    default: return value.ToString();
                }
            }
        }
        #endregion

        #region OrderManTypeConverter
        public class OrderManTypeConverter
        {
            public static string Convert_Value_ToText(string value)
            {

                if (string.IsNullOrEmpty(value)) { return value; }

                // Employee is 1 and CustomerSelf is 2; any other number is echoed.
                Order.OrderManType statusId = (Order.OrderManType)System.Enum.Parse(typeof(Order.OrderManType), value.ToString(), true);
                switch (statusId)
                {
                    case Order.OrderManType.Employee: return "服务员开单";
                    case Order.OrderManType.CustomerSelf: return "自助开单";
                    default: return value.ToString();
                }
            }
        }
        #endregion
    }
}
