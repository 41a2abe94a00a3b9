/*
 * Business-layer access to appointment records through a single data-access object. Lookups, table
 * queries and counts forward to that object and return its result. The GetList overloads run the
 * same queries, then pass the table to ConvertDataTableToEntityList, which copies each row into an
 * AppointmentInfo. Any failure in a public method, including one raised during that conversion, is
 * rethrown as a new Exception whose message starts with CODE_PATH and keeps only the original
 * message text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;

using LanlaRia.PrintService.Main.ClassLib.DataAccess.MainBiz;
using LanlaRia.PrintService.Main.ClassLib.Model.MainBiz;


namespace LanlaRia.PrintService.Main.ClassLib.Business.MainBiz
{
    public class Appointment
    {
        /// <summary>
        /// 代码路径
        /// </summary>
        private const string CODE_PATH = "Core.Appointment.";

        /// <summary>
        /// Created once in the constructor and used by every method; no results are kept between
        /// calls.
        /// </summary>
        private ClassLib.DataAccess.MainBiz.Appointment appointmentObj;


        // 构造方法
        public Appointment()
        {
            this.appointmentObj = new ClassLib.DataAccess.MainBiz.Appointment();
        }

        
        /// <summary>
        /// 描述: 获取类实体
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public AppointmentInfo GetEntity(int rID)
        {
            try
            {
                // A missing record gets no handling here; the data layer's result is returned as
                // is.
                return appointmentObj.GetEntity(rID);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Appointment.GetEntity(...):" + err.Message);
            }
        }


        /// <summary>
        /// 描述: 获取数据列表
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // The filter and order are forwarded unchanged and must already be valid SQL, with
                // literals quoted by the caller.
                return appointmentObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 分页获取数据列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize,
            string sqlFilter, string orderBy)
        {
            try
            {
                // Paging is done entirely in the data layer. currPage and pageSize are not
                // range-checked here.
                return appointmentObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取数据列表条数
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Counts with the same free-form filter as GetDataList, forwarded unchanged.
                return appointmentObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataListCnt(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 获取列表
        /// </summary>
        /// <param name="sqlCondition"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<AppointmentInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Runs the same query as the matching GetDataList overload, then converts it. An
                // empty table gives an empty list.
                DataTable dtb = appointmentObj.GetDataList(sqlCondition, orderBy);
                // The conversion has no catch of its own, so a bad column value fails here and is
                // wrapped by the catch below.
                List<AppointmentInfo> lst = ConvertDataTableToEntityList(dtb);
                return lst;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Appointment.GetList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 分页获取数据列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<AppointmentInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Fetches one page from the data layer and converts only that page into entities.
                DataTable dtb = appointmentObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<AppointmentInfo> lst = ConvertDataTableToEntityList(dtb);
                return lst;
            }
            catch (Exception err)
            {
                throw new Exception(CODE_PATH + "Appointment.GetList(...):" + err.Message);
            }
        }

        /// <summary>
        /// 描述: 将 DataTable 对象转化为 List<AppointmentInfo>
        /// </summary>
        /// <param name="dtb"></param>
        /// <returns></returns>
        private List<AppointmentInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Rows are added in the order the table returns them, so the list follows orderBy.
            List<AppointmentInfo> lst = new List<AppointmentInfo>();
            AppointmentInfo info = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                // A fresh object is made for each row, so entries never share state.
                info = new AppointmentInfo();

                DataRow dr = dtb.Rows[i];

                // DBNull columns are skipped and leave the property unset. A column missing from
                // the table makes the indexer throw, and the calling GetList wraps that error.
                if (dr["RID"] != System.DBNull.Value) info.RID = Convert.ToInt32(dr["RID"]);
                if (dr["Shop_Code"] != System.DBNull.Value) info.Shop_Code = Convert.ToString(dr["Shop_Code"]);
                if (dr["Shop_Name"] != System.DBNull.Value) info.Shop_Name = Convert.ToString(dr["Shop_Name"]);
                if (dr["Table_No"] != System.DBNull.Value) info.Table_No = Convert.ToString(dr["Table_No"]);
                if (dr["Customer_Name"] != System.DBNull.Value) info.Customer_Name = Convert.ToString(dr["Customer_Name"]);
                if (dr["MobileNo"] != System.DBNull.Value) info.MobileNo = Convert.ToString(dr["MobileNo"]);
                if (dr["Customer_Quantity"] != System.DBNull.Value) info.Customer_Quantity = Convert.ToInt32(dr["Customer_Quantity"]);
                // Convert.ToDateTime accepts a DateTime value directly but parses a string with
                // the current culture, so text in an unexpected format throws.
                if (dr["Appointment_Date"] != System.DBNull.Value) info.Appointment_Date = Convert.ToDateTime(dr["Appointment_Date"]);
                // The time slot is kept as text, separate from the date column above.
                if (dr["Appointment_Timespan"] != System.DBNull.Value) info.Appointment_Timespan = Convert.ToString(dr["Appointment_Timespan"]);
                if (dr["Order_Date"] != System.DBNull.Value) info.Order_Date = Convert.ToDateTime(dr["Order_Date"]);
                if (dr["OrderMan_Code"] != System.DBNull.Value) info.OrderMan_Code = Convert.ToString(dr["OrderMan_Code"]);
                if (dr["OrderMan_Name"] != System.DBNull.Value) info.OrderMan_Name = Convert.ToString(dr["OrderMan_Name"]);
                if (dr["OrderMan_Type"] != System.DBNull.Value) info.OrderMan_Type = Convert.ToString(dr["OrderMan_Type"]);
                if (dr["Remark"] != System.DBNull.Value) info.Remark = Convert.ToString(dr["Remark"]);
                if (dr["Status"] != System.DBNull.Value) info.Status = Convert.ToString(dr["Status"]);

                lst.Add(info);

            }

            return lst;
        }
    }
}
