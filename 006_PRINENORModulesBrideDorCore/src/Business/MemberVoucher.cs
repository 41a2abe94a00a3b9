/*
 * Read-only business wrapper for voucher queries. The two GetDataList overloads and GetDataListCnt
 * pass their filter, ordering and paging arguments straight to one data-access MemberVoucher
 * created in the constructor. No result is reshaped. Any exception is rethrown as a new Exception
 * whose message is CODE_PATH, then the method name, then the original message.
 */
using System;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.DataAccess;

namespace PRINENOR.Modules.BrideDor.Core.Business
{
    public class MemberVoucher
    {
        /// <summary>
        /// With the literal in each catch, a failing count query reports
        /// "Core.MemberVoucher.MemberVoucher.GetDataListCnt(...):" followed by the data layer's
        /// message.
        /// </summary>
        private const string CODE_PATH = "Core.MemberVoucher.";

        private PRINENOR.Modules.BrideDor.Core.DataAccess.MemberVoucher memberVoucherObj;

        public MemberVoucher()
        {
            memberVoucherObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.MemberVoucher();
        }

        #region 获取代金券
        /// <summary>
        /// 按条件得到代金券列表
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return memberVoucherObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberVoucher.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按条件得到代金券列表
        /// </summary>
        /// <param name="currPage">当前页(如设为0， 则返回全部记录）</param>
        /// <param name="pageSize">分页大小</param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return memberVoucherObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberVoucher.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 按条件得到代金券列表记录数
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Pair this count with the paged GetDataList, using the same sqlFilter, to size
                // pages: 101 vouchers at pageSize 10 means 11 pages.
                return memberVoucherObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "MemberVoucher.GetDataListCnt(...):" + ex.Message);
            }
        }
        #endregion
    }
}
