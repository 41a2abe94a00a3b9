/*
 * Adds delivery addresses for a shop through the data access CustomerAddressDict. It refuses an
 * empty address and skips one the shop already has. A missing input code is filled from the
 * address's pinyin initials before the insert.
 */
using System;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Customer;

namespace PRINENOR.Modules.BrideDor.Core.Business.Customer
{
    /// <summary>
    /// 类名：CustomerAddressDict
    /// 描述：外卖送餐地址字典 业务层
    /// </summary>
    public class CustomerAddressDict
    {
        private const string CODE_PATH = "Core.CustomerAddressDict.";

        private PRINENOR.Modules.BrideDor.Core.DataAccess.Customer.CustomerAddressDict customerAddressDictObj;

        public CustomerAddressDict()
        {
            customerAddressDictObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Customer.CustomerAddressDict();
        }

        /// <summary>
        /// 添加送餐地址；同一门店已有相同地址时不再重复添加（返回 true）。
        /// 输入码取地址的拼音首字母（大写，最多 50 位）
        /// </summary>
        public bool Add(CustomerAddressDictInfo entity, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                // Checked before any database call; null and empty both fail with errorMsg set.
                if (string.IsNullOrEmpty(entity.Address))
                {
                    errorMsg = "地址不能为空！";
                    return false;
                }
                if (customerAddressDictObj.Exists(entity.Shop_Code, entity.Address))
                {
                    // A duplicate is reported as success with errorMsg null and nothing written,
                    // so callers cannot tell it from a fresh insert by the result.
                    return true;
                }
                // A caller-supplied Input_Code is kept as given, and only a generated one is
                // trimmed: a 60-letter code is cut to its first 50.
                if (string.IsNullOrEmpty(entity.Input_Code))
                {
                    string inputCode = CodeChangeHelper.GetPinYinCodeUpper(entity.Address) ?? string.Empty;
                    // Input_Code 字段长度为 50
                    entity.Input_Code = inputCode.Length > 50 ? inputCode.Substring(0, 50) : inputCode;
                }
                return customerAddressDictObj.Insert(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "CustomerAddressDict.Add(...):" + ex.Message);
            }
        }
    }
}
