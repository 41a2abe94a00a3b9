/*
 * Records a customer's comment on an order as one master row plus item rows, and offers lookups
 * and listings over those comments. Add first checks the order through the Order business class:
 * the order must exist, must not be cancelled or still new, and must not already have a comment.
 * Only then does Add open a transaction, insert the master row, stamp each item with the new
 * master ID and insert the items. The other public methods call the comment data-access object,
 * Update after a name check, and rewrap any exception message with CODE_PATH and the method name.
 * The list methods map the returned DataTable into CommentInfo objects column by column.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz;

namespace PRINENOR.Modules.BrideDor.Core.Business.MainBiz
{
    /// <summary>
    /// 客户评论
    /// </summary>
    public class Comment
    {
        /// <summary>
        /// Prefix for every rethrown exception message, giving text such as
        /// "Core.Comment.Comment.Delete(...):" followed by the original message. Only the message
        /// text is carried over; the inner exception is not attached.
        /// </summary>
        private const string CODE_PATH = "Core.Comment.";

        /// <summary>
        /// 数据访问接口实例
        /// </summary>
        private DataAccess.MainBiz.Comment commentObj;
        /// <summary>
        /// Data-access object for the item rows. Only Add uses it, and it inserts each item after
        /// the master row so the item can carry the master's generated ID.
        /// </summary>
        private DataAccess.MainBiz.CommentItem commentItemObj;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Comment()
        {
            this.commentObj = new DataAccess.MainBiz.Comment();
            this.commentItemObj = new DataAccess.MainBiz.CommentItem();
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Add(CommentInfo entity, out string errorMsg, params object[] args)
        {
            // errorMsg gets text only when a business rule rejects the comment and false is
            // returned. Database failures throw instead of returning false.
            errorMsg = null;


            // Loads the order the comment belongs to. A null result, or an order whose Order_No is
            // empty, counts as missing.
            OrderInfo orderEntity = new Order().GetEntity(entity.Order_No,false);
            if (orderEntity == null || string.IsNullOrEmpty(orderEntity.Order_No))
            {
                errorMsg = "该菜单不存在或已经删除！";
                return false;
            }

            // ToString("d") formats the enum as its underlying number, so statuses are compared as
            // numeric strings; for example, a member whose value is 2 becomes "2". Cancelled
            // orders cannot receive a comment.
            if (orderEntity.Order_Biz_Status == Enums.Order.OrderBizStatus.Canceled.ToString("d"))
            {
                errorMsg = "该单已经撤销，不能再进行评论！";
                return false;
            }

            // Orders still in the NewOrder state are rejected as well, so only orders past both of
            // these states reach the insert.
            if (orderEntity.Order_Biz_Status == Enums.Order.OrderBizStatus.NewOrder.ToString("d"))
            {
                errorMsg = "该单尚未确认，不能进行评论！";
                return false;
            }

            // Allows one comment per order. Single quotes in the order number are doubled before
            // it is wrapped in quotes, so O'1 becomes Order_No='O''1'; a null order number is
            // treated as an empty string.
            if (GetDataListCnt("Order_No='" + (entity.Order_No ?? string.Empty).Replace("'", "''") + "'") > 0)
            {
                errorMsg = "本台客人已经提交过评论！";
                return false;
            }



            try
            {
                // The master and item inserts share one transaction, so a failed item insert
                // leaves no half-written comment behind.
                using (TransactionWrapper transWraper = new TransactionWrapper())
                {
                    try
                    {
                        transWraper.BeginTrans();

                        // Insert fills this with the new master row's ID, and every item then
                        // references that ID.
                        int masterID = 0;
                        if (!commentObj.Insert(entity, transWraper.Transaction, out masterID))
                        {
                            throw new Exception("插入CommentMaster记录失败！");
                        }

                        // Each item receives the master ID before it is inserted. An empty item
                        // list still commits the master row on its own.
                        foreach (CommentItemInfo content in entity.CommentItems)
                        {
                            content.MasterID = masterID;

                            if (!commentItemObj.Insert(content, transWraper.Transaction))
                            {
                                throw new Exception("插入CommentItem记录失败！");
                            }

                        }

                        // This point is reached only after every insert succeeded, because each
                        // false return above is turned into an exception that the catch rolls
                        // back.
                        transWraper.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Undoes every insert made in this call, then rethrows so that the outer
                        // catch can add the class path to the message.
                        transWraper.Rollback();
                        throw;
                    }
                    finally
                    {
                        transWraper.Dispose();
                    }
                }
            }
            catch (Exception exp)
            {
                // Transaction failures come back as a new Exception prefixed with the class path.
                // Business-rule rejections never reach this catch, because they return before the
                // try.
                throw new Exception(CODE_PATH + "Comment.Add(...):" + exp.Message);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="rID"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Delete(int rID, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // Only the master row is addressed by rID here. This method makes no call to the
                // item data-access object.
                return commentObj.Delete(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.Delete(...):" + exp.Message);
            }
        }

        /// <summary>
        /// 编辑更新
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="oldName"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public bool Update(CommentInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;

            try
            {
                // Customer_Name is checked for uniqueness only when it differs from oldName;
                // keeping the old name skips the lookup. A clash sets errorMsg and returns false
                // instead of throwing.
                if (entity.Customer_Name != oldName && ExistsByName(entity.Customer_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Customer_Name + "]的客户评论！";
                    return false;
                }

                return commentObj.Update(entity);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.Update(...):" + exp.Message);
            }
        }

        public bool ExistsByID(int rID)
        {
            try
            {
                return commentObj.ExistsByID(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.ExistsByID(...):" + exp.Message);
            }
        }

        public bool ExistsByName(string customer_Name)
        {
            try
            {
                return commentObj.ExistsByName(customer_Name);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.ExistsByName(...):" + exp.Message);
            }
        }

        public CommentInfo GetEntity(int rID)
        {
            try
            {
                return commentObj.GetEntity(rID);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.GetEntity(...):" + exp.Message);
            }
        }

        public CommentInfo GetEntityByOrderNo(string orderNo)
        {
            try
            {
                return commentObj.GetEntityByOrderNo(orderNo);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.GetEntityByOrderNo(...):" + exp.Message);
            }
        }

        /// <summary>
        /// sqlFilter and orderBy reach the data layer as SQL text. Callers must escape any values
        /// they embed, the way Add does for Order_No.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return commentObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.GetDataList(...):" + exp.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return commentObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.GetDataList(...):" + exp.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return commentObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.GetDataListCnt(...):" + exp.Message);
            }
        }

        /// <summary>
        /// Runs the same query as GetDataList, then maps each row into a CommentInfo through
        /// ConvertDataTableToEntityList.
        /// </summary>
        public List<CommentInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                DataTable dtb = commentObj.GetDataList(sqlCondition, orderBy);
                List<CommentInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.GetList(...):" + exp.Message);
            }
        }

        public List<CommentInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = commentObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<CommentInfo> list = ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception exp)
            {
                throw new Exception(CODE_PATH + "Comment.GetList(...):" + exp.Message);
            }
        }

        /// <summary>
        /// Maps rows into entities in table order, and an empty table gives an empty list. Each
        /// named column must exist, since the DataRow indexer throws ArgumentException for an
        /// unknown name. A DBNull value leaves that property at the default of a new CommentInfo,
        /// and item rows are not loaded here.
        /// </summary>
        private List<CommentInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<CommentInfo> list = new List<CommentInfo>();
            CommentInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new CommentInfo();

                DataRow row = dtb.Rows[i];

                if (row["RID"] != System.DBNull.Value)
                {
                    // RID and Comment_Score go through Convert.ToInt32 and Post_Date through
                    // Convert.ToDateTime. Every other column is copied as a string.
                    entity.RID = Convert.ToInt32(row["RID"]);
                }
                if (row["Shop_Code"] != System.DBNull.Value)
                {
                    entity.Shop_Code = row["Shop_Code"].ToString();
                }
                if (row["Order_No"] != System.DBNull.Value)
                {
                    entity.Order_No = row["Order_No"].ToString();
                }
                if (row["Order_SequenceNo"] != System.DBNull.Value)
                {
                    entity.Order_SequenceNo = row["Order_SequenceNo"].ToString();
                }
                if (row["Table_No"] != System.DBNull.Value)
                {
                    entity.Table_No = row["Table_No"].ToString();
                }
                if (row["Post_Date"] != System.DBNull.Value)
                {
                    entity.Post_Date = Convert.ToDateTime(row["Post_Date"]);
                }
                if (row["Customer_Name"] != System.DBNull.Value)
                {
                    entity.Customer_Name = row["Customer_Name"].ToString();
                }
                if (row["MobileNo"] != System.DBNull.Value)
                {
                    entity.MobileNo = row["MobileNo"].ToString();
                }
                if (row["Comment_Score"] != System.DBNull.Value)
                {
                    entity.Comment_Score = Convert.ToInt32(row["Comment_Score"]);
                }
                if (row["Comment_Service"] != System.DBNull.Value)
                {
                    entity.Comment_Service = row["Comment_Service"].ToString();
                }
                if (row["Comment_Waittime"] != System.DBNull.Value)
                {
                    entity.Comment_Waittime = row["Comment_Waittime"].ToString();
                }
                if (row["Comment_Content"] != System.DBNull.Value)
                {
                    entity.Comment_Content = row["Comment_Content"].ToString();
                }
                if (row["Comment_IP"] != System.DBNull.Value)
                {
                    entity.Comment_IP = row["Comment_IP"].ToString();
                }

                list.Add(entity);
            }

            return list;
        }
    }
}
