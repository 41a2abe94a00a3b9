/*
 * Business layer for table bookings, passing reads and writes to one data-access Appointment
 * object and wrapping each failure in an Exception whose message starts with CODE_PATH. Batch Add
 * runs under a process-wide lock. It checks every entry against the other entries and against
 * stored bookings, and only when all pass does it insert them in one transaction through
 * TransactionWrapper. CxAppointment checks the record's existence, status and shop before handing
 * the cancellation to the data layer. The entity-list methods map DataTable rows to
 * AppointmentInfo objects with a shared mapper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using PRINENOR.Modules.BrideDor.Core.Config;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;

namespace PRINENOR.Modules.BrideDor.Core.Business.MainBiz
{
    /// <summary>
    /// 预订记录 业务实体
    /// </summary>
    public class Appointment
    {
        private const string CODE_PATH = "Core.Appointment.";
        /// <summary>
        /// Created once per business object in the constructor and shared by every method,
        /// including the inserts inside Add's transaction.
        /// </summary>
        private DataAccess.MainBiz.Appointment appointmentObj;
        /// <summary>
        /// Static, so the check-then-insert in Add is serialized across every Appointment instance
        /// in the process. A lock only covers threads of the same process.
        /// </summary>
        private static readonly object addLock = new object();

        
        public Appointment()
        {
            appointmentObj = new DataAccess.MainBiz.Appointment();
        }

        #region 数据操作方法（增、删、改）

        /// <summary>
        /// All entries are checked before any insert, one batch at a time. The first table already
        /// booked, or listed twice, for the same shop, date and time slot stops the whole batch with
        /// a message, and nothing is written.
        /// </summary>
        public bool Add(List<Model.MainBiz.AppointmentInfo> entityList, out string errorMsg,params object[] args)
        {
            // errorMsg stays null on success and when an exception is thrown. It is set only when
            // a booking is rejected for a clash or when an insert returns false.
            errorMsg = null;
            lock (addLock)
            {
                // Keys of the entries already checked in this batch. Two entries for the same slot
                // are caught here before either one reaches the database.
                HashSet<string> seenSlots = new HashSet<string>();
                //判断是否已存在
                foreach(Model.MainBiz.AppointmentInfo entity in entityList)
                {
                    // The key joins the shop code, the table number, the date formatted yyyy-MM-dd
                    // with the invariant culture (time of day dropped) and the timespan code,
                    // separated by "|". HashSet.Add returns false for a repeat. For example, two
                    // entries for shop S1, table 8, on the same day and slot give the same key, so
                    // the second one fails here. The database Exists call runs only when the key
                    // is new in the batch.
                    if (!seenSlots.Add(entity.Shop_Code + "|" + entity.Table_No + "|" + entity.Appointment_Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "|" + entity.Appointment_Timespan)
                        || appointmentObj.Exists(entity.Shop_Code, entity.Table_No,entity.Appointment_Date,entity.Appointment_Timespan))
                    {
                        // The message gives the date, the timespan text from the converter and the
                        // table number, then says that table is already booked. Returning here
                        // leaves the transaction unopened.
                        errorMsg = entity.Appointment_Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " +  Enums.AppointmentConverter.TimespanConverter.Convert_Value_ToText(entity.Appointment_Timespan) + " " + entity.Table_No + "号台 已被预订过！";
                        return false;
                    }

                }
                try
                {
                    try
                    {
                        using (TransactionWrapper transactionWrapper = new TransactionWrapper())
                        {
                            try
                            {

                                // With an empty list, the check loop does nothing, and this still
                                // begins and completes a transaction and returns true.
                                transactionWrapper.BeginTrans();

                                foreach(Model.MainBiz.AppointmentInfo entity in entityList)
                                {
                                    // Every insert uses the one SqlTransaction. A false result
                                    // returns at once without calling Complete, so the commit step
                                    // is skipped.
                                    if (!appointmentObj.Insert(entity, transactionWrapper.Transaction))
                                    {
                                        errorMsg = "添加预订记录失败！";
                                        return false;
                                    }
                                }


                                //transactionWrapper.Complete()会提交事务
                                transactionWrapper.Complete();
                                return true;
                            }
                            catch (Exception)
                            {
                                // Any exception from an insert or from Complete rolls back and is
                                // rethrown, then reaches the two wrapping catches below.
                                transactionWrapper.Rollback();
                                throw;
                            }
                            finally
                            {
                                transactionWrapper.Dispose();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The inner catch prefixes the text with the Order.Add label, and the
                        // outer catch prefixes it again. A caller therefore sees both labels
                        // before the original message.
                        throw new Exception(CODE_PATH + "Order.Add(...):" + ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(CODE_PATH + "Appointment.Add(...):" + ex.Message);
                }
            }
        }
        
        public bool Delete(int rID, out string errorMsg,params object[] args)
        {
            errorMsg = null;

            try
            {
                return appointmentObj.Delete(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.Delete(...):" + ex.Message);
            }
        }
        
        public bool Update(AppointmentInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                return appointmentObj.Update(entity);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.Update(...):" + ex.Message);
            }
        }


        #endregion


        #region 查询业务实体
        
        /// <summary>
        /// Runs the same stored-slot check that Add runs for each entry, but outside Add's lock.
        /// </summary>
        public bool Exists(string shopCode, string tableNo, DateTime appointmentDate,string timespan)
        {
            try
            {
                return appointmentObj.Exists(shopCode, tableNo, appointmentDate,timespan);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.Exists(...):" + ex.Message);
            }
        }

        public Model.MainBiz.AppointmentInfo GetEntity(int rID)
        {
            try
            {
                return appointmentObj.GetEntity(rID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.GetEntity(...):" + ex.Message);
            }
        }



        #endregion


        #region 常用列表方法

        //得到数据列表
        public System.Data.DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return appointmentObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataList(...):" + ex.Message);
            }
        }
        //得到分页数据列表
        public System.Data.DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return appointmentObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataList(...):" + ex.Message);
            }
        }

        //得到记录总数
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return appointmentObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataListCnt(...):" + ex.Message);
            }
        }

        //得到实体列表
        public List<Model.MainBiz.AppointmentInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                System.Data.DataTable dtb = appointmentObj.GetDataList(sqlCondition, orderBy);

                List<Model.MainBiz.AppointmentInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.GetList(...):" + ex.Message);
            }
        }
       
        //得到分页实体列表
        public List<Model.MainBiz.AppointmentInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                System.Data.DataTable dtb = appointmentObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);

                List<Model.MainBiz.AppointmentInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.GetList(...):" + ex.Message);
            }
        }

        //转换列表
        private List<Model.MainBiz.AppointmentInfo> ConvertDataTableToEntityList(System.Data.DataTable dtb)
        {
            List<Model.MainBiz.AppointmentInfo> list = new List<Model.MainBiz.AppointmentInfo>();

            Model.MainBiz.AppointmentInfo entity = null;
            // Maps fifteen columns by name. Each must exist in the table or the row indexer
            // throws, DBNull leaves the property at its default, and an empty table gives an empty
            // list.
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new Model.MainBiz.AppointmentInfo();
                System.Data.DataRow drw = dtb.Rows[i];

                if (drw["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(drw["RID"]); }
                if (drw["Shop_Code"] != DBNull.Value) { entity.Shop_Code = drw["Shop_Code"].ToString(); }
                if (drw["Shop_Name"] != DBNull.Value) { entity.Shop_Name = drw["Shop_Name"].ToString(); }
                if (drw["Table_No"] != DBNull.Value) { entity.Table_No = drw["Table_No"].ToString(); }
                if (drw["Customer_Name"] != DBNull.Value) { entity.Customer_Name = drw["Customer_Name"].ToString(); }
                if (drw["MobileNo"] != DBNull.Value) { entity.MobileNo = drw["MobileNo"].ToString(); }
                if (drw["Customer_Quantity"] != DBNull.Value) { entity.Customer_Quantity = Convert.ToInt32(drw["Customer_Quantity"]); }
                // Dates go through Convert.ToDateTime. Appointment_Timespan stays a string code,
                // which Add turns into text for its clash message.
                if (drw["Appointment_Date"] != DBNull.Value) { entity.Appointment_Date = Convert.ToDateTime(drw["Appointment_Date"]); }
                if (drw["Appointment_Timespan"] != DBNull.Value) { entity.Appointment_Timespan = drw["Appointment_Timespan"].ToString(); }
                if (drw["Order_Date"] != DBNull.Value) { entity.Order_Date = Convert.ToDateTime(drw["Order_Date"]); }
                if (drw["OrderMan_Code"] != DBNull.Value) { entity.OrderMan_Code = drw["OrderMan_Code"].ToString(); }
                if (drw["OrderMan_Name"] != DBNull.Value) { entity.OrderMan_Name = drw["OrderMan_Name"].ToString(); }
                if (drw["OrderMan_Type"] != DBNull.Value) { entity.OrderMan_Type = drw["OrderMan_Type"].ToString(); }
                if (drw["Remark"] != DBNull.Value) { entity.Remark = drw["Remark"].ToString(); }
                // Status is kept as a string. CxAppointment compares it with the numeric text of
                // the Canceled enum value.
                if (drw["Status"] != DBNull.Value) { entity.Status = drw["Status"].ToString(); }

                list.Add(entity);
            }

            return list;
        }
        #endregion



        #region 撤销单据
        /// <summary>
        /// Cancels one booking by key. The checks run in a fixed order, and the first failure sets
        /// errorMsg and returns false: a missing record, then one already cancelled, then a booking
        /// from another shop. Only when all pass is the data layer called with the cancel date, the
        /// operator details and the reason.
        /// </summary>
        public bool CxAppointment(int key, DateTime cxDate, string cxOperatorCode, string cxOperatorName, string cxOperatorType, string shopCode, string reason, SystemConfig systemConfig, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // Calls this class's GetEntity, so a lookup failure arrives here already wrapped
                // and is wrapped a second time by the catch below.
                AppointmentInfo entity = GetEntity(key);

                // A null result and an entity whose RID is 0 are both treated as a record that
                // does not exist.
                if (entity == null || entity.RID == 0)
                {
                    errorMsg = "该记录不存在或已经删除！";
                    return false;
                }

                // ToString("d") gives the enum's number as decimal text. This matches only when
                // Status holds that numeric code, not the member name.
                if (entity.Status == Enums.Appointment.Status.Canceled.ToString("d"))
                {
                    errorMsg = "该单已经撤销过，不能再次撤销！";
                    return false;
                }

                // The caller's shop code must equal the booking's exactly, since string comparison
                // with != is ordinal and case-sensitive.
                if (shopCode != entity.Shop_Code)
                {
                    errorMsg = "不能跨店撤销！";
                    return false;
                }


                return appointmentObj.CxAppointment(key, cxDate, cxOperatorCode, cxOperatorName, cxOperatorType, reason);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Appointment.CxAppointment(...):" + ex.Message);
            }
        }

        #endregion
    }
}
