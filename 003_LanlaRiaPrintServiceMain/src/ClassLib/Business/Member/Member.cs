/*
 * Business-layer wrapper over the member data-access object. Most methods pass their arguments to
 * the memberObj created in the constructor. On failure they throw a new System.Exception whose
 * message is CODE_PATH, a method label and the inner message. Member lists come back either raw as
 * a DataTable or, through ConvertDataTableToEntityList, as MemberBasicInfo objects mapped column
 * by column. GetStatus builds on GetEntity, so a failure there is wrapped twice. The wallet-charge
 * queries do not use memberObj: they narrow the caller's filter to one member and create a
 * Charge.WalletCharge per call. The only state kept is memberObj.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Main.ClassLib.Business.Charge;
using PRINENOR.Modules.BrideDor.Core.Model;
using LanlaRia.PrintService.Main.ClassLib.DataAccess.Charge;
using LanlaRia.PrintService.Main.ClassLib.DataAccess.Member;

namespace LanlaRia.PrintService.Main.ClassLib.Business.Member
{
    public class Member
    {
        /// <summary>
        /// Prefix of every wrapped message in this class. With the method label added, a failed
        /// GetMemberDataList reads "Core.Member.Member.GetMemberDataList(...):" followed by the
        /// inner message.
        /// </summary>
        private const string CODE_PATH = "Core.Member.";

        #region  构造函数
        /// <summary>
        /// Written with global:: because the data-access type is also called Member, and inside
        /// this class the bare name would resolve to the business class itself.
        /// </summary>
        private global::LanlaRia.PrintService.Main.ClassLib.DataAccess.Member.Member memberObj;
        /// <summary>
        /// One data-access object is created per business instance, and every call on this instance
        /// reuses it.
        /// </summary>
        public Member()
        {
            memberObj = new global::LanlaRia.PrintService.Main.ClassLib.DataAccess.Member.Member();
        }
        #endregion

        #region  常规属性和方法
        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="cardNo">卡号</param>  
        public bool ExistsByCardNo(string cardNo)
        {
            // The data layer's boolean is returned as is. On failure a new System.Exception
            // carries only the prefixed text, so the inner exception's type and stack trace are
            // not kept as InnerException and callers can match only on the message.
            try
            {
                return memberObj.ExistsByCardNo(cardNo);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.ExistsByCardNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="mobileNo">手机号码</param> 
        public bool ExistsByMobileNo(string mobileNo)
        {
            try
            {
                return memberObj.ExistsByMobileNo(mobileNo);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.ExistsByMobileNo(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 是否存在
        /// </summary>
        /// <param name="IDCardNo">身份证号码</param> 
        public bool ExistsByIDCardNo(string IDCardNo)
        {
            try
            {
                return memberObj.ExistsByIDCardNo(IDCardNo);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.ExistsByIDCardNo(...):" + ex.Message);
            }
        }


        #endregion

        #region 获取数据实体
        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="memberID">会员标识</param>
        public MemberBasicInfo GetEntity(string memberID)
        {
            // The data layer's result is passed on as is. GetStatus below treats both a null
            // result and one with an empty MemberID as a missing member.
            try
            {
                return memberObj.GetEntity(memberID);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="memberID">会员标识</param>
        public MemberBasicInfo GetEntity(string memberID, SqlTransaction trans)
        {
            // Runs the lookup inside a transaction the caller already holds, so committing,
            // rolling back and closing it stay with the caller.
            try
            {
                return memberObj.GetEntity(memberID, trans);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="cardNo">卡号</param>
        public MemberBasicInfo GetEntityByCardNo(string cardNo)
        {
            try
            {
                MemberBasicInfo model = memberObj.GetEntityByCardNo(cardNo);
                return model;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取实体对象
        /// </summary>
        /// <param name="mobileNo">手机号码</param>
        public MemberBasicInfo GetEntityByMobileNo(string mobileNo)
        {
            try
            {
                return memberObj.GetEntityByMobileNo(mobileNo);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetEntityByMobileNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取会员状态
        /// </summary>
        /// <param name="memberID">会员标识</param>
        public string GetStatus(string memberID)
        {
            try
            {
                // GetEntity is this class's own wrapper, so a data-layer failure arrives already
                // prefixed and is prefixed again, e.g.
                // "Core.Member.Member.GetStatus(...):Core.Member.Member.GetEntity(...):" plus the
                // inner text. The not-found exception thrown below is caught by this method's own
                // catch as well, and it comes out with the GetStatus prefix.
                MemberBasicInfo model = GetEntity(memberID);
                if (model == null || string.IsNullOrEmpty(model.MemberID))
                {
                    throw new System.Exception("会员不存在！");
                }
                else
                {
                    return model.Status;
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetStatus(...):" + ex.Message);
            }
        }
        #endregion

        #region 获取数据列表
        /// <summary>
        /// 获取数据对象列表
        /// </summary>
        /// <param name="sqlFilter">SQL的WHERE条件表达式</param>
        /// <param name="orderBy">排序表达式</param>
        /// <returns>DataTable</returns>
        public DataTable GetMemberDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // sqlFilter and orderBy go to the data layer unchanged, so any format rules for
                // them are those of memberObj.GetMemberDataList.
                return memberObj.GetMemberDataList(sqlFilter, orderBy);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetMemberDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取数据对象列表
        /// </summary>
        /// <param name="topNum">记录数</param>
        /// <param name="sqlFilter">SQL的WHERE条件表达式</param>
        /// <param name="orderBy">排序表达式</param>
        /// <returns>DataTable</returns>
        public DataTable GetMemberDataList(int topNum, string sqlFilter, string orderBy)
        {
            try
            {
                return memberObj.GetMemberDataList(topNum, sqlFilter, orderBy);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetMemberDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取数据对象分页列表
        /// </summary>
        /// <param name="currPage">当前页号</param>
        /// <param name="pageSize">页面记录数</param>
        /// <param name="sqlFilter">SQL的WHERE条件表达式</param>
        /// <param name="orderBy">排序表达式</param>
        /// <returns>DataTable</returns>
        public DataTable GetMemberDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // currPage and pageSize are passed through unchanged, so the numbering base is the
                // data layer's. The total for the same sqlFilter comes from GetMemberDataListCnt.
                // For example, 45 matching rows with pageSize 20 make three pages, the last
                // holding 5 rows.
                return memberObj.GetMemberDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetMemberDataList(...):" + ex.Message);
            }
        }



        /// <summary>
        /// 获取数据对象分页列表的记录总数
        /// </summary>
        /// <param name="sqlFilter">SQL的WHERE条件表达式</param>
        /// <returns>int</returns>
        public int GetMemberDataListCnt(string sqlFilter)
        {
            try
            {
                return memberObj.GetMemberDataListCnt(sqlFilter);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetDataListCnt(...):" + ex.Message);
            }

        }

        /// <summary>
        /// 根据条件查询会员账户余额总计
        /// </summary>
        public void GetTotalAccountBalance(string sqlFilter, out decimal totalAccountBalance)
        {
            try
            {
                // totalAccountBalance is filled by the data layer. If that call throws, the
                // exception is rewrapped and the caller gets no value.
                memberObj.GetTotalAccountBalance(sqlFilter, out totalAccountBalance);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetTotalAccountBalance(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="sqlCondition">SQL的WHERE条件表达式</param>
        /// <param name="orderBy">排序表达式</param>
        public List<MemberBasicInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Runs the same unpaged data-layer call as GetMemberDataList(sqlFilter, orderBy)
                // and maps the rows. A result with no rows gives an empty list, not null.
                DataTable dtb = memberObj.GetMemberDataList(sqlCondition, orderBy);
                List<MemberBasicInfo> list = ConvertDataTableToEntityList(dtb);
                return list;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        public List<MemberBasicInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = memberObj.GetMemberDataList(currPage, pageSize, sqlFilter, orderBy);
                List<MemberBasicInfo> list = ConvertDataTableToEntityList(dtb);
                return list;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetList(...):" + ex.Message);
            }
        }

        // 将表格转化为多个实体
        public List<MemberBasicInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Walks the rows in table order and builds one MemberBasicInfo per row, so the list
            // keeps the query's ordering. Each column named below has to exist in dtb: the DataRow
            // string indexer throws ArgumentException for an unknown column, and a null dtb throws
            // NullReferenceException. This method has no catch of its own, so such errors reach
            // direct callers unwrapped, while GetList wraps them.
            List<MemberBasicInfo> list = new List<MemberBasicInfo>();
            MemberBasicInfo model = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                // A new model per row is needed. Reusing one instance would make every list entry
                // the same object, holding the last row's values.
                model = new MemberBasicInfo();
                DataRow dr = dtb.Rows[i];

                // A field is copied only when its column is not DBNull, so a NULL column leaves
                // that property at whatever default MemberBasicInfo gives it.
                if (dr["MemberID"] != System.DBNull.Value) { model.MemberID = dr["MemberID"].ToString(); }
                if (dr["Member_Name"] != System.DBNull.Value) { model.MemberName = dr["Member_Name"].ToString(); }
                if (dr["Sex"] != System.DBNull.Value) { model.Sex = dr["Sex"].ToString(); }
                // Convert.ToDateTime takes a DateTime value as is and parses a string. A string it
                // cannot parse throws FormatException.
                if (dr["BirthDate"] != System.DBNull.Value) { model.BirthDate = Convert.ToDateTime(dr["BirthDate"]); }
                if (dr["IDCardNo"] != System.DBNull.Value) { model.IDCardNo = dr["IDCardNo"].ToString(); }
                if (dr["Photo"] != System.DBNull.Value) { model.Photo = dr["Photo"].ToString(); }
                if (dr["MobileNo"] != System.DBNull.Value) { model.MobileNo = dr["MobileNo"].ToString(); }
                if (dr["WeixinNo"] != System.DBNull.Value) { model.WeixinNo = dr["WeixinNo"].ToString(); }
                if (dr["Email"] != System.DBNull.Value) { model.Email = dr["Email"].ToString(); }
                if (dr["Contact_Address"] != System.DBNull.Value) { model.Contact_Address = dr["Contact_Address"].ToString(); }
                if (dr["Postal_Code"] != System.DBNull.Value) { model.Postal_Code = dr["Postal_Code"].ToString(); }
                if (dr["Level_Code"] != System.DBNull.Value) { model.Level_Code = dr["Level_Code"].ToString(); }
                if (dr["CardNo"] != System.DBNull.Value) { model.CardNo = dr["CardNo"].ToString(); }
                if (dr["Password"] != System.DBNull.Value) { model.Password = dr["Password"].ToString(); }
                if (dr["Account_Balance"] != System.DBNull.Value) { model.Account_Balance = Convert.ToDecimal(dr["Account_Balance"]); }
                // Convert.ToInt32 throws OverflowException for a value outside the int range. It
                // rounds a fractional value to the nearest even integer, e.g. 2.5 becomes 2 and
                // 3.5 becomes 4.
                if (dr["Account_Points"] != System.DBNull.Value) { model.Account_Points = Convert.ToInt32(dr["Account_Points"]); }
                if (dr["Introducer_ID"] != System.DBNull.Value) { model.Introducer_ID = dr["Introducer_ID"].ToString(); }
                if (dr["Introducer_Name"] != System.DBNull.Value) { model.Introducer_Name = dr["Introducer_Name"].ToString(); }
                if (dr["Create_Date"] != System.DBNull.Value) { model.Create_Date = Convert.ToDateTime(dr["Create_Date"]); }
                if (dr["Operate_Date"] != System.DBNull.Value) { model.Operate_Date = Convert.ToDateTime(dr["Operate_Date"]); }
                if (dr["Operator_Code"] != System.DBNull.Value) { model.Operator_Code = dr["Operator_Code"].ToString(); }
                if (dr["Operator_Name"] != System.DBNull.Value) { model.Operator_Name = dr["Operator_Name"].ToString(); }
                if (dr["Salesman_Code"] != System.DBNull.Value) { model.Salesman_Code = dr["Salesman_Code"].ToString(); }
                if (dr["Salesman_Name"] != System.DBNull.Value) { model.Salesman_Name = dr["Salesman_Name"].ToString(); }
                if (dr["Shop_Code"] != System.DBNull.Value) { model.Shop_Code = dr["Shop_Code"].ToString(); }
                if (dr["Shop_Name"] != System.DBNull.Value) { model.Shop_Name = dr["Shop_Name"].ToString(); }
                if (dr["Last_Charge_Date"] != System.DBNull.Value) { model.Last_Charge_Date = Convert.ToDateTime(dr["Last_Charge_Date"]); }
                if (dr["Last_Consume_Date"] != System.DBNull.Value) { model.Last_Consume_Date = Convert.ToDateTime(dr["Last_Consume_Date"]); }
                if (dr["Last_Cosume_ShopID"] != System.DBNull.Value) { model.Last_Cosume_ShopID = dr["Last_Cosume_ShopID"].ToString(); }
                if (dr["Remark"] != System.DBNull.Value) { model.Remark = dr["Remark"].ToString(); }
                if (dr["AccountBalance_Verification_Code"] != System.DBNull.Value) { model.AccountBalance_Verification_Code = dr["AccountBalance_Verification_Code"].ToString(); }
                if (dr["AccountPoints_Verification_Code"] != System.DBNull.Value) { model.AccountPoints_Verification_Code = dr["AccountPoints_Verification_Code"].ToString(); }
                if (dr["Status"] != System.DBNull.Value) { model.Status = dr["Status"].ToString(); }
                if (dr["Total_Charge_Amount"] != System.DBNull.Value) { model.Total_Charge_Amount = Convert.ToDecimal(dr["Total_Charge_Amount"]); }
                if (dr["Total_Withdraw_Amount"] != System.DBNull.Value) { model.Total_Withdraw_Amount = Convert.ToDecimal(dr["Total_Withdraw_Amount"]); }
                if (dr["Total_Consume_Amount"] != System.DBNull.Value) { model.Total_Consume_Amount = Convert.ToDecimal(dr["Total_Consume_Amount"]); }
                if (dr["Total_PointCardCharge_Amount"] != System.DBNull.Value) { model.Total_PointCardCharge_Amount = Convert.ToDecimal(dr["Total_PointCardCharge_Amount"]); }
                if (dr["Total_PointCardConsume_Amount"] != System.DBNull.Value) { model.Total_PointCardConsume_Amount = Convert.ToDecimal(dr["Total_PointCardConsume_Amount"]); }
                if (dr["Total_BeDonated_Amount"] != System.DBNull.Value) { model.Total_BeDonated_Amount = Convert.ToDecimal(dr["Total_BeDonated_Amount"]); }
                if (dr["Total_DonatedConsume_Amount"] != System.DBNull.Value) { model.Total_DonatedConsume_Amount = Convert.ToDecimal(dr["Total_DonatedConsume_Amount"]); }

                list.Add(model);
            }
            return list;
        }


        #endregion

        #region 获取会员充值记录
        /// <summary>
        /// 获取会员充值记录
        /// </summary>
        /// <param name="sqlFilter">SQL的WHERE条件表达式</param>
        /// <param name="orderBy">排序表达式</param>
        /// <returns>DataTable</returns>
        public DataTable GetWalletChargeDataList(int currPage, int pageSize, string memberID, string sqlFilter, string orderBy)
        {
            try
            {
                // Adds a MemberID condition so the charge query covers one member. With no filter
                // the result is MemberID='M01'; with the filter X>0 it is X>0 AND MemberID='M01'.
                // Single quotes in memberID are doubled, so a'b is written as 'a''b' inside the
                // literal. A null memberID becomes MemberID=''.
                if (string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "MemberID='" + (memberID ?? string.Empty).Replace("'", "''") + "'";
                }
                else
                {
                    sqlFilter = sqlFilter + " AND MemberID='" + (memberID ?? string.Empty).Replace("'", "''") + "'";
                }
                // A new WalletCharge is created per call, and paging and ordering are passed
                // through unchanged.
                return new Charge.WalletCharge().GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetWalletChargeDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取会员充值记录总数
        /// </summary>
        /// <param name="sqlFilter">SQL的WHERE条件表达式</param>
        /// <param name="memberID">会员标识</param>
        /// <returns>int</returns>
        public int GetWalletChargeDataListCnt(string sqlFilter, string memberID)
        {
            try
            {
                // Builds the filter the same way as GetWalletChargeDataList, so the same sqlFilter
                // and memberID give a count that matches its pages. The argument order here is
                // sqlFilter then memberID, the reverse of the paged method.
                if (string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "MemberID='" + (memberID ?? string.Empty).Replace("'", "''") + "'";
                }
                else
                {
                    sqlFilter = sqlFilter + " AND MemberID='" + (memberID ?? string.Empty).Replace("'", "''") + "'";
                }
                return new Charge.WalletCharge().GetDataListCnt(sqlFilter);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Member.GetWalletChargeDataListCnt(...):" + ex.Message);
            }

        }
        #endregion
    }
}
