/*
 * Business layer for the charge items a member holds, wrapping DataAccess.Member.MemberChargeItem.
 * The write methods run inside the caller's SqlTransaction and return the data layer's flag
 * without committing anything. The list methods forward filter, sort and paging arguments
 * unchanged. Failures are rethrown with CODE_PATH and the method name in front of the original
 * message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Model;

namespace PRINENOR.Modules.BrideDor.Core.Business
{
    /// <summary>
    /// 会员拥有的收费项目（套餐划次项目）：购买或获赠的数量与已消费数量
    /// </summary>
    public class MemberChargeItem
    {
        private const string CODE_PATH = "Core.MemberChargeItem.";

        private DataAccess.Member.MemberChargeItem memberChargeItemObj;

        public MemberChargeItem()
        {
            this.memberChargeItemObj = new DataAccess.Member.MemberChargeItem();
        }

        /// <summary>
        /// 在调用方的事务中添加
        /// </summary>
        public bool Add(MemberChargeItemInfo entity, SqlTransaction trans, out string errorMsg)
        {
            errorMsg = null;
            // Both keys are required. A missing one returns false with errorMsg and makes no
            // database call; because this check sits outside the try, it is never wrapped.
            if (string.IsNullOrEmpty(entity.MemberID) || string.IsNullOrEmpty(entity.Item_Code))
            {
                errorMsg = "会员ID和项目代码不能为空！";
                return false;
            }
            try
            {
                // Past the key check, the caller receives the data layer's insert flag unchanged.
                return memberChargeItemObj.Insert(entity, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberChargeItem.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 已消费数量加上 quantity（负数即返还）
        /// </summary>
        public bool UpdateConsumedQuantity(string memberID, string itemCode, decimal quantity, SqlTransaction trans)
        {
            try
            {
                // quantity is added as given. For example, 2 followed later by -2 leaves the
                // consumed quantity where it started.
                return memberChargeItemObj.UpdateConsumedQuantity(memberID, itemCode, quantity, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberChargeItem.UpdateConsumedQuantity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 拥有数量加上 quantity；会员还没有该项目时返回 false
        /// </summary>
        public bool UpdateDonateQuantity(string memberID, string itemCode, decimal quantity, SqlTransaction trans)
        {
            try
            {
                // The flag is returned untouched, and false does not throw. The caller decides
                // whether to roll back trans.
                return memberChargeItemObj.UpdateDonateQuantity(memberID, itemCode, quantity, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberChargeItem.UpdateDonateQuantity(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return memberChargeItemObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberChargeItem.GetDataList(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // The paging arguments and filter pass through unchanged to the data layer.
                return memberChargeItemObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberChargeItem.GetDataList(...):" + ex.Message);
            }
        }
    }
}
