/*
 * Converts a stored customer type into its Chinese label. The alias points to the CustomerType
 * enum nested in ConsumeCharge, so this switch must follow that enum's members. Null or empty
 * input is returned unchanged and undefined numbers are echoed.
 */
using System;
using CustomerType = PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge.CustomerType;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class CustomerTypeConverter
    {
        public static string Convert_Value_ToText(string value)
        {

            if (string.IsNullOrEmpty(value)) { return value; }

            CustomerType statusId = (CustomerType)System.Enum.Parse(typeof(CustomerType), value.ToString(), true);
            switch (statusId)
            {
                case CustomerType.Member: return "会员";
                case CustomerType.FreeCustomer: return "散客";
                default: return value.ToString();
            }
        }
    }
}
