/*
 * Reads and writes rows of the prefixed Member_BasicInfo table through SQLHelper, mapping each row
 * to a MemberBasicInfo entity. The SQL texts are instance fields built from the static table
 * prefix when an instance is created. The insert, the ID generator and the single-column and
 * counter updates take a caller's SqlTransaction, so an ID can be drawn, the row inserted and
 * totals adjusted in one unit of work. Update, the Exists and lookup methods and the list queries
 * use a configured connection string instead. Errors inside the try blocks are rethrown as plain
 * Exceptions whose message starts with CODE_PATH and the method name, so the original exception
 * type is not passed on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LanlaRia.PrintService.Main.ClassLib.Config;
using PRINENOR.Modules.BrideDor.Core.Model;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess.Member
{
    /// <summary>
    /// 数据表:Member_BasicInfo的数据访问对象基类
    /// 生成时间 2013/10/24 12:32:35
    /// </summary>
    public class Member : DAOBase
    {
        /// <summary>
        /// Read once, when the type is initialised; static initialisers run before any instance
        /// field initialiser, so every SQL string below sees this prefix at construction, and a
        /// later change to DBConfig.Tb_Prefix affects only SQL text built afterwards.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// 此数据访问对象对应的界面代码标识符.
        /// </summary>
        private const string CODE_PATH = "DAL.Member.";
        
        /// <summary>
        /// 插入会员基础信息的SQL语句.
        /// </summary>
        private string SQL_INSERT
        = "INSERT INTO " + Tb_Prefix + "Member_BasicInfo(MemberID,Member_Name,Sex,BirthDate,IDCardNo,Photo,MobileNo,WeixinNo,Email,Contact_Address,Postal_Code,Level_Code,CardNo,Password,Account_Balance,Account_Points,Introducer_ID,Introducer_Name,Create_Date,Operate_Date,Operator_Code,Operator_Name,Salesman_Code,Salesman_Name,Shop_Code,Shop_Name,Last_Charge_Date,Last_Consume_Date,Last_Cosume_ShopID,Remark,AccountBalance_Verification_Code,AccountPoints_Verification_Code,Status)"
        + "VALUES(@MemberID,@Member_Name,@Sex,@BirthDate,@IDCardNo,@Photo,@MobileNo,@WeixinNo,@Email,@Contact_Address,@Postal_Code,@Level_Code,@CardNo,@Password,@Account_Balance,@Account_Points,@Introducer_ID,@Introducer_Name,@Create_Date,@Operate_Date,@Operator_Code,@Operator_Name,@Salesman_Code,@Salesman_Name,@Shop_Code,@Shop_Name,@Last_Charge_Date,@Last_Consume_Date,@Last_Cosume_ShopID,@Remark,@AccountBalance_Verification_Code,@AccountPoints_Verification_Code,@Status)";
        
        /// <summary>
        /// 删除会员基础信息的SQL语句.
        /// </summary>
        private string SQL_DELETE 
        = "DELETE FROM " + Tb_Prefix + "Member_BasicInfo WHERE MemberID=@MemberID";
        
        /// <summary>
        /// 更新会员基础信息的SQL语句.
        /// </summary>
        private string SQL_UPDATE
        = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Member_Name=@Member_Name,Sex=@Sex,BirthDate=@BirthDate,IDCardNo=@IDCardNo,Photo=@Photo,MobileNo=@MobileNo,WeixinNo=@WeixinNo,Email=@Email,Contact_Address=@Contact_Address,Postal_Code=@Postal_Code,Remark=@Remark WHERE MemberID=@MemberID";
        
        /// <summary>
        /// 更新会员卡号
        /// </summary>         
        private string SQL_UPDATE_CARDNO
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET CardNo=@CardNo WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新会员等级
        /// </summary>     
        private string SQL_UPDATE_MEMBERLEVEL
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Level_Code=@Level_Code WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新手机号码
        /// </summary>
        private string SQL_UPDATE_MOBILENO
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET MobileNo=@MobileNo WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新密码
        /// </summary>
        private string SQL_UPDATE_PASSWORD
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Password=@Password WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新状态
        /// </summary>         
        private string SQL_UPDATE_STATUS
          = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Status=@Status WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新介绍人
        /// </summary>        
        private string SQL_UPDATE_INTRODUCER
          = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Introducer_ID=@Introducer_ID,Introducer_Name=@Introducer_Name WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新促销员
        /// </summary>         
        private string SQL_UPDATE_SALESMAN
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Salesman_Code=@Salesman_Code,Salesman_Name=@Salesman_Name WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新累计充值金额
        /// </summary>  
        private string SQL_UPDATE_TOTAL_CHARGE_AMOUNT
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_Charge_Amount=Total_Charge_Amount+@ChargeAmount WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新累计提现
        /// </summary>  
        private string SQL_UPDATE_TOTAL_WITHDRAW_AMOUNT
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_Withdraw_Amount=Total_Withdraw_Amount+@Amount WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新累计消费金额
        /// </summary>  
        private string SQL_UPDATE_TOTAL_CONSUME_AMOUNT
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_Consume_Amount=Total_Consume_Amount+@ConsumeAmount WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新充值卡累计充值金额
        /// </summary>       
        private string SQL_UPDATE_TOTAL_POINTCARDCHARGE_AMOUNT
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_PointCardCharge_Amount=Total_PointCardCharge_Amount+@Amount WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新充值卡累计消费金额
        /// </summary>        
        private string SQL_UPDATE_TOTAL_POINTCARDCONSUME_AMOUNT
             = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_PointCardConsume_Amount=Total_PointCardConsume_Amount+@Amount WHERE MemberID=@MemberID";

        /// <summary>
        /// 更新累计被赠送金额
        /// </summary>          
        private string SQL_UPDATE_TOTAL_BEDONATED_AMOUNT
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_BeDonated_Amount=Total_BeDonated_Amount+@Amount WHERE MemberID=@MemberID";

        /// <summary>
        ///更新累计赠送消费金额
        /// </summary>  
        private string SQL_UPDATE_TOTAL_DONATEDCONSUME_AMOUNT
            = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Total_DonatedConsume_Amount=Total_DonatedConsume_Amount+@Amount WHERE MemberID=@MemberID";

        /// <summary>
        /// 通过会员编号获取实体的SQL语句.
        /// </summary>
        private string SQL_GETENTITY
        = "SELECT * FROM " + Tb_Prefix + "Member_BasicInfo WHERE MemberID=@MemberID";

        /// <summary>
        /// 通过卡号获取实体
        /// </summary>        
        private string SQL_GETENTITY_BY_CARDNO = "SELECT * FROM " + Tb_Prefix + "Member_BasicInfo WHERE CardNo=@CardNo";

        /// <summary>
        /// 通过手机号码获取实体
        /// </summary>        
        private string SQL_GETENTITY_BY_MOBILENO = "SELECT * FROM " + Tb_Prefix + "Member_BasicInfo WHERE MobileNo=@MobileNo";

        /// <summary>
        /// 检查某个会员数据是否存在的SQL语句
        /// </summary>
        private string SQL_EXISTS_BY_ID = "SELECT * FROM " + Tb_Prefix + "Member_BasicInfo WHERE MemberID=@MemberID";
        /// <summary>
        /// These lookups select whole rows, but the Exists methods only test whether the reader
        /// returns a first row, so any number of matches, one or many, reads as true.
        /// </summary>
        private string SQL_EXISTS_BY_CARDNO = "SELECT * FROM " + Tb_Prefix + "Member_BasicInfo WHERE CardNo=@CardNo";
        private string SQL_EXISTS_BY_MOBILENO = "SELECT * FROM " + Tb_Prefix + "Member_BasicInfo WHERE MobileNo=@MobileNo";
        private string SQL_EXISTS_BY_IDCARDNO = "SELECT * FROM " + Tb_Prefix + "Member_BasicInfo WHERE IDCardNo=@IDCardNo";

        /// <summary>
        /// 获取前N条数据
        /// </summary>
        private string SQL_GETTOPLIST
            = "SELECT TOP {0} m.*,d.Level_Name FROM " + Tb_Prefix + "Member_BasicInfo m INNER JOIN " + Tb_Prefix + "Member_Level_Dict d on m.Level_Code=d.Level_Code";
       
        /// <summary>
        /// 获取数据列表的SQL语句.
        /// </summary>
        private string SQL_GETLIST
        = "SELECT m.*,d.Level_Name FROM " + Tb_Prefix + "Member_BasicInfo m LEFT JOIN " + Tb_Prefix + "Member_Level_Dict d on m.Level_Code=d.Level_Code";
        
        /// <summary>
        /// SQL_GETLIST_CNT.
        /// </summary>
        private string SQL_GETLIST_CNT 
        = "SELECT COUNT(*) FROM {0}";

        /// <summary>
        /// 获取会员总账户余额
        /// </summary>
        private string SQL_GET_TOTALACCOUNTBALANCE
            = "SELECT SUM(Account_Balance) as TotalAccountBalance FROM {0}";

        /// <summary>
        /// 会员账号生成器
        /// </summary>       
        private string SQL_GETMEMBERID
            = "INSERT INTO " + Tb_Prefix + "Member_ID_CREATOR(INSERT_DATE)VALUES(getdate());"
            + "SELECT SCOPE_IDENTITY() AS ID";

        /// <summary>
        /// 钱包账户余额
        /// </summary>
        private string SQL_GET_WALLET_ACCOUNTBALANCE
            = "SELECT Account_Balance FROM " + Tb_Prefix + "Member_BasicInfo WHERE MemberID=@MemberID";
        
        //================分页过程名====================
        private string PRO_GETLIST = "va_Pager201301";//获取数据列表v.201301
        

        /// <summary>
        /// 构造函数.
        /// </summary>
        public Member()
        {
            
        }

        #region 数据操作方法

        /// <summary>
        /// Instance-level parameter array shared between calls on the same object: Insert and the
        /// Update methods store their array here, and GetNewMemberID and the two non-paged
        /// GetMemberDataList overloads pass whatever it holds at that moment to SQLHelper.
        /// </summary>
        private SqlParameter[] parms;


        #region Insert
        /// <summary>
        /// 插入成员会员基础信息实体
        /// </summary>
        /// <param name="entity">数据实体</param>
        /// <param name="trans">SQL事务</param>      
        /// <returns>成功:true;失败:false</returns>
        public bool Insert(MemberBasicInfo entity, SqlTransaction trans)
        {
            // Only the build and execute steps are inside the try, so any failure in either one is
            // reported with the Insert prefix.
            try
            {
                // Assigns the shared field rather than a local, so after Insert the field holds
                // these 33 parameters until another method replaces it.
                parms = GetParameters(entity);

                // Runs on the caller's transaction, so the row becomes permanent only when that
                // transaction commits; Total_* columns are absent from the column list, so the
                // database supplies their values.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);

                // ExecuteNonQuery returns the affected row count; a successful single-row insert
                // gives 1 and therefore true, while SQL errors such as a duplicate key surface as
                // the wrapped exception below.
                return (result > 0);
            }
            catch (Exception ex)
            {
                // Only the message text is kept; the inner exception and its stack trace are not
                // attached.
                throw new Exception(CODE_PATH + "Member.Insert(...):" + ex.Message);
            }
        }
        #endregion
        

        #region Delete
        /// <summary>
        /// 删除成员会员基础信息实体
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="trans">SQL事务</param>      
        /// <returns>成功:true;失败:false</returns>
        public bool Delete(string memberID,SqlTransaction trans)
        {
            try
            {
                // This local array shadows the shared field, so Delete leaves the field as it was.
                SqlParameter[] parms = GetKeyParameter(memberID);

                // The delete runs on the caller's transaction and is undone if that transaction
                // rolls back.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE, parms);

                // A MemberID that matches no row deletes 0 rows and returns false rather than
                // throwing.
                return (result > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.Delete(...):" + ex.Message);
            }
        }
        #endregion
        
        
        #region Update
        /// <summary>
        /// 更新成员会员实体
        /// </summary>
        /// <param name="entity">数据实体</param>
        /// <returns>成功:true;失败:false</returns>
        public bool Update(MemberBasicInfo entity)
        {
            // Unlike the narrower update methods, this one takes no transaction parameter.
            try
            {
                // Sets eleven profile columns and keys on MemberID; level, card number, password,
                // status, balances, introducer, salesman and the Total_* counters are left as
                // stored and each has its own method.
                SqlParameter[] parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@Member_Name",SqlDbType.VarChar,entity.MemberName)//姓名
					,SQLHelper.MakeInParam("@Sex",SqlDbType.VarChar,entity.Sex)//性别
					,SQLHelper.MakeInParam("@BirthDate",SqlDbType.DateTime,entity.BirthDate)//生日
					,SQLHelper.MakeInParam("@IDCardNo",SqlDbType.VarChar,entity.IDCardNo)//身份证号码
					,SQLHelper.MakeInParam("@Photo",SqlDbType.VarChar,entity.Photo)//照片(存放相对路径)
					,SQLHelper.MakeInParam("@MobileNo",SqlDbType.VarChar,entity.MobileNo)//手机号码,可用于登录识别
					,SQLHelper.MakeInParam("@WeixinNo",SqlDbType.VarChar,entity.WeixinNo)//微信号
					,SQLHelper.MakeInParam("@Email",SqlDbType.VarChar,entity.Email)//E-mail
					,SQLHelper.MakeInParam("@Contact_Address",SqlDbType.VarChar,entity.Contact_Address)//通讯地址
					,SQLHelper.MakeInParam("@Postal_Code",SqlDbType.VarChar,entity.Postal_Code)//邮政编码
					,SQLHelper.MakeInParam("@Remark",SqlDbType.VarChar,entity.Remark)//备注
					,SQLHelper.MakeInParam("@MemberID",SqlDbType.VarChar,entity.MemberID)//会员编号(主键)
                };

                // Copying the local array into the shared field makes it the array that
                // GetNewMemberID or a non-paged list query on this instance will pass next.
                this.parms = parms;

                // Runs on a fresh connection from DBConfig.ConnectionString, so it commits on its
                // own and is not part of any transaction the caller holds.
                int i = SQLHelper.ExecuteNonQuery(Config.DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);

                // 0 affected rows, meaning no member with that MemberID, gives false.
                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.Update(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateCardNo
        /// <summary>
        /// 更新会员卡号
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="newCardNo">新的卡号</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateCardNo(string memberID, string newCardNo, SqlTransaction trans)
        {
            // Same pattern as the other single-field updates: build two parameters, store them in
            // the shared field, execute inside the caller's transaction and report whether a row
            // matched.
            try
            {
                // The new card number is written as given, with no uniqueness test; ExistsByCardNo
                // is the separate check for that.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, newCardNo)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Because the update joins the caller's transaction, a rollback restores the old
                // card number.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_CARDNO, parms);

                // false means no row has this MemberID; an unchanged value still counts as an
                // affected row and gives true.
                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateCardNo(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateMemberLevel
        /// <summary>
        /// 更新会员等级
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="newLevelCode">新的会员等级</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateMemberLevel(string memberID, string newLevelCode, SqlTransaction trans)
        {
            try
            {
                // Level_Code is written without checking the level dictionary; the TOP list query
                // inner-joins that dictionary, so an unknown code would hide the member from that
                // list.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Level_Code", SqlDbType.VarChar, newLevelCode)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction like the other single-field updates.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_MEMBERLEVEL, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateMemberLevel(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateMobileNo
        /// <summary>
        /// 更新手机号码
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="newMobileNo">新的手机号码</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateMobileNo(string memberID, string newMobileNo, SqlTransaction trans)
        {
            try
            {
                // No uniqueness test is made on the new number here; ExistsByMobileNo answers that
                // separately, and GetEntityByMobileNo returns only the first matching row.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, newMobileNo)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_MOBILENO, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateMobileNo(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdatePassword
        /// <summary>
        /// 更新密码
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="newPassword">新密码</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdatePassword(string memberID, string newPassword, SqlTransaction trans)
        {
            try
            {
                // The password string is stored exactly as passed, with no transformation in this
                // method.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Password", SqlDbType.VarChar, newPassword)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_PASSWORD, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdatePassword(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateStatus
        /// <summary>
        /// 更新状态
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="newStatus">新的状态</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateStatus(string memberID, string newStatus, SqlTransaction trans)
        {
            try
            {
                // Status is stored as a VarChar string exactly as passed.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, newStatus)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_STATUS, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateStatus(...):" + ex.Message);
            }
        }
        #endregion


        #region UpdateIntroducer
        /// <summary>
        /// 更新介绍人
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="introducerID">介绍人编号</param>
        /// <param name="introducerName">介绍人姓名</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateIntroducer(string memberID, string introducerID, string introducerName, SqlTransaction trans)
        {
            try
            {
                // The ID and name are written together in one statement so the two introducer
                // columns are updated as a pair.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Introducer_ID", SqlDbType.VarChar, introducerID)
                    ,SQLHelper.MakeInParam("@Introducer_Name", SqlDbType.VarChar, introducerName)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_INTRODUCER, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateIntroducer(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateSalesman
        /// <summary>
        /// 更新促销员
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="salesmanCode">促销员编号</param>
        /// <param name="salesmanName">促销员姓名</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateSalesman(string memberID, string salesmanCode, string salesmanName, SqlTransaction trans)
        {
            try
            {
                // The code and name are written together in one statement so the two salesman
                // columns change as a pair.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Salesman_Code", SqlDbType.VarChar, salesmanCode)
                    ,SQLHelper.MakeInParam("@Salesman_Name", SqlDbType.VarChar, salesmanName)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_SALESMAN, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateSalesman(...):" + ex.Message);
            }
        }
        #endregion
        

        #region UpdateTotalChargeAmount
        /// <summary>
        /// 更新累计充值金额
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="chargeAmount">充值金额</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateTotalChargeAmount(string memberID, decimal chargeAmount, SqlTransaction trans)
        {
            try
            {
                // The SQL adds this amount to the stored total instead of overwriting it: a total
                // of 100.00 with chargeAmount 50.00 becomes 150.00, and a negative amount lowers
                // the total.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@ChargeAmount", SqlDbType.Decimal, chargeAmount)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Because the addition happens in one UPDATE inside the caller's transaction, the
                // total does not have to be read into application code first.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_TOTAL_CHARGE_AMOUNT, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalChargeAmount(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateTotalConsumeAmount
        /// <summary>
        /// 更新累计消费金额
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="consumeAmount">累计消费金额</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateTotalConsumeAmount(string memberID, decimal consumeAmount, SqlTransaction trans)
        {
            try
            {
                // Increments Total_Consume_Amount by the given amount; for example, 80.00 plus
                // 20.00 gives 100.00.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@ConsumeAmount", SqlDbType.Decimal, consumeAmount)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction, so a rollback also undoes the
                // increment.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_TOTAL_CONSUME_AMOUNT, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalConsumeAmount(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateTotalWithdrawAmount
        /// <summary>
        /// 更新累计提现
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="amount">提现金额</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateTotalWithdrawAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                // Adds the amount to Total_Withdraw_Amount; this counter's SQL uses the
                // placeholder @Amount, unlike the charge and consume counters.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, amount)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_TOTAL_WITHDRAW_AMOUNT, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalWithdrawAmount(...):" + ex.Message);
            }
        }
        #endregion
        

        #region UpdateTotalPointCardChargeAmount
        /// <summary>
        /// 更新充值卡累计充值金额
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="amount">充值金额</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateTotalPointCardChargeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                // Adds the amount to Total_PointCardCharge_Amount; calling twice with 10.00 raises
                // the total by 20.00.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, amount)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_TOTAL_POINTCARDCHARGE_AMOUNT, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalPointCardChargeAmount(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateTotalPointCardConsumeAmount
        /// <summary>
        /// 更新充值卡累计消费金额
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="amount">消费金额</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateTotalPointCardConsumeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                // Adds the amount to Total_PointCardConsume_Amount using the same delta pattern as
                // the other counters.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, amount)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_TOTAL_POINTCARDCONSUME_AMOUNT, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalPointCardConsumeAmount(...):" + ex.Message);
            }
        }
        #endregion
        

        #region UpdateTotalBeDonatedAmount
        /// <summary>
        /// 更新累计被赠送金额
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="amount">赠送金额</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateTotalBeDonatedAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                // Adds the amount to Total_BeDonated_Amount; a value of 0 still matches the row
                // and returns true.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, amount)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_TOTAL_BEDONATED_AMOUNT, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalBeDonatedAmount(...):" + ex.Message);
            }
        }
        #endregion

        #region UpdateTotalDonatedConsumeAmount
        /// <summary>
        /// 更新累计赠送消费金额
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="amount">赠送消费金额</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:true;失败:false</returns>
        public bool UpdateTotalDonatedConsumeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                // Adds the amount to Total_DonatedConsume_Amount using the same delta pattern.
                SqlParameter[] parms = new SqlParameter[]
                {
                     SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, amount)
                    ,SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
                };

                this.parms = parms;

                // Executed inside the caller's transaction; false when no row has the MemberID.
                int i = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_TOTAL_DONATEDCONSUME_AMOUNT, parms);

                return (i > 0);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalDonatedConsumeAmount(...):" + ex.Message);
            }
        }
        #endregion
        
        #endregion

        /// <summary>
        /// 获取最新的会员编号
        /// </summary>
        /// <param name="trans">SQL事务</param>
        /// <returns>最新的会员编号(左补零至10位)</returns>
        public string GetNewMemberID(SqlTransaction trans)
        {
            // The generator inserts a dated row into Member_ID_CREATOR and reads SCOPE_IDENTITY in
            // the same batch, so the number comes from that table's identity column and is scoped
            // to this insert.
            try
            {
                // Stays empty unless the scalar is a positive number.
                string result = "";

                // The SQL batch has no placeholders; the shared parms field is passed along with
                // whatever an earlier call on this instance left in it.
                object memberIDObj = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_GETMEMBERID, parms);

                // SCOPE_IDENTITY arrives as a decimal; Convert.ToInt32 turns it into an int, and a
                // value above int.MaxValue throws OverflowException, which is caught and wrapped
                // below.
                if (memberIDObj != null && Convert.ToInt32(memberIDObj) > 0)
                {
                    result = memberIDObj.ToString();
                }

                //对会员号进行格式化
                if (result.Length < 10)
                {
                    // Left-pads to ten characters: identity 123 gives "0000000123"; a number that
                    // already has ten or more digits is returned unpadded.
                    result = result.PadLeft(10, '0');
                }

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.Insert(...):" + ex.Message);
            }
        }

        #region ExistsByCardNo
        /// <summary>
        /// 检查某卡号是否存在
        /// </summary>
        /// <param name="cardNo">卡号</param>
        /// <returns>成功:true;失败:false</returns>
        public bool ExistsByCardNo(string cardNo)
        {
            // Defaults to false, so a lookup that finds no row reports that the card number is
            // free.
            bool result = false;
            SqlParameter[] parms;

            try
            {
                parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@CardNo",SqlDbType.VarChar,cardNo)
                };
                // The query runs on its own connection from DBConfig.ConnectionString, outside any
                // caller transaction, so rows inserted by an uncommitted transaction are not
                // counted.
                SqlDataReader objDR = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_CARDNO, parms);

                // Only the first Read matters; one row or several both give true.
                if (objDR.Read())
                {
                    result = true;
                }
                // The reader is closed before returning on the success path.
                objDR.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.ExistsByCardNo(...):" + ex.Message);
            }
        }
        #endregion
        
        #region ExistsByMobileNo
        /// <summary>
        /// 检查某手机号码是否存在
        /// </summary>
        /// <param name="mobileNo">手机号码</param>
        /// <returns>成功:true;失败:false</returns>
        public bool ExistsByMobileNo(string mobileNo)
        {
            // Defaults to false when no row has this mobile number.
            bool result = false;
            SqlParameter[] parms;

            try
            {
                parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@MobileNo",SqlDbType.VarChar,mobileNo)
                };
                // Runs on its own connection from DBConfig.ConnectionString, outside any caller
                // transaction.
                SqlDataReader objDR = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_MOBILENO, parms);

                // Any row with the number gives true, however many there are.
                if (objDR.Read())
                {
                    result = true;
                }
                objDR.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.ExistsByMobileNo(...):" + ex.Message);
            }
        }
        #endregion


        #region ExistsByIDCardNo
        /// <summary>
        /// 检查某身份证是否存在
        /// </summary>
        /// <param name="IDCardNo">身份证号</param>
        /// <returns>成功:true;失败:false</returns>
        public bool ExistsByIDCardNo(string IDCardNo)
        {
            // Defaults to false when no row has this ID card number.
            bool result = false;
            SqlParameter[] parms;

            try
            {
                parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@IDCardNo",SqlDbType.VarChar,IDCardNo)
                };
                // Runs on its own connection from DBConfig.ConnectionString, outside any caller
                // transaction.
                SqlDataReader objDR = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_IDCARDNO, parms);

                // Any row with the ID card number gives true.
                if (objDR.Read())
                {
                    result = true;
                }
                objDR.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.ExistsByIDCardNo(...):" + ex.Message);
            }
        }
        #endregion

        #region GetEntity
        /// <summary>
        /// 通过成员会员基础信息获取实体
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <returns>实体</returns>
        public MemberBasicInfo GetEntity(string memberID)
        {
            // Created before the query, so a MemberID with no row returns this unfilled entity
            // instead of null; callers must test a field such as MemberID to detect "not found".
            MemberBasicInfo result = new MemberBasicInfo();

            try
            {
                SqlParameter[] parms = GetKeyParameter(memberID);

                // This overload reads on its own connection from DBConfig.ConnectionString, so it
                // cannot see rows changed by an uncommitted caller transaction.
                SqlDataReader objDR = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);

                // Only the first row is mapped; MemberID is the lookup key here.
                if (objDR.Read())
                {
                    //填充实体数据
                    FillEntity(result, objDR);
                }
                objDR.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 通过成员会员基础信息获取实体
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>实体</returns>
        public MemberBasicInfo GetEntity(string memberID, SqlTransaction trans)
        {
            // As in the other overload, a missing member yields an unfilled entity rather than
            // null.
            MemberBasicInfo result = new MemberBasicInfo();

            try
            {
                SqlParameter[] parms = GetKeyParameter(memberID);

                // Reads through the caller's transaction, so uncommitted changes made in that
                // transaction, such as a just-inserted member, are visible.
                SqlDataReader objDR = SQLHelper.ExecuteReader(trans, CommandType.Text, SQL_GETENTITY, parms);

                if (objDR.Read())
                {
                    //填充实体数据
                    FillEntity(result, objDR);
                }
                objDR.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetEntity(...):" + ex.Message);
            }
        }
        #endregion


        #region GetEntityByCardNo
        /// <summary>
        /// 通过卡号获取实体
        /// </summary>
        /// <param name="cardNo">卡号</param>
        /// <returns>实体</returns>
        public MemberBasicInfo GetEntityByCardNo(string cardNo)
        {
            // Returned unfilled when no row has the card number.
            MemberBasicInfo result = new MemberBasicInfo();
            SqlParameter[] parms;

            try
            {
                parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@CardNo",SqlDbType.VarChar,cardNo)
                };

                // Runs on its own connection from DBConfig.ConnectionString.
                SqlDataReader objDR = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_BY_CARDNO, parms);

                // If several rows share the card number, only the first one the reader returns is
                // mapped.
                if (objDR.Read())
                {
                    //填充实体数据
                    FillEntity(result, objDR);
                }
                objDR.Close();

                return result;
            }
            catch (Exception ex)
            {
                // The message uses the GetEntity name, so errors from this lookup read like ones
                // from GetEntity.
                throw new Exception(CODE_PATH + "Member.GetEntity(...):" + ex.Message);
            }
        }
        #endregion

        #region GetEntityByMobileNo
        /// <summary>
        /// 通过手机号码获取实体
        /// </summary>
        /// <param name="mobileNo">手机号码</param>
        /// <returns>实体</returns>
        public MemberBasicInfo GetEntityByMobileNo(string mobileNo)
        {
            // Returned unfilled when no row has the mobile number.
            MemberBasicInfo result = new MemberBasicInfo();
            SqlParameter[] parms;

            try
            {
                parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@MobileNo",SqlDbType.VarChar,mobileNo)
                };

                // Runs on its own connection from DBConfig.ConnectionString.
                SqlDataReader objDR = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_BY_MOBILENO, parms);

                // Only the first matching row is mapped when several members share the number.
                if (objDR.Read())
                {
                    //填充实体数据
                    FillEntity(result, objDR);
                }
                objDR.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetEntityByMobileNo(...):" + ex.Message);
            }
        }
        #endregion


        #region GetWalletAccountBalance
        /// <summary>
        /// 获取钱包账户余额
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <param name="trans">SQL事务</param>
        /// <returns>成功:钱包账户余额;未找到:0</returns>
        public decimal GetWalletAccountBalance(string memberID, SqlTransaction trans)
        {
            // Stays 0.00 when no row has the MemberID, so "not found" and "zero balance" look
            // alike to the caller.
            decimal result = 0.00M;
            try
            {
                SqlParameter[] parms = GetKeyParameter(memberID);

                // Reads inside the caller's transaction, so a balance changed earlier in the same
                // transaction is seen.
                SqlDataReader objDR = SQLHelper.ExecuteReader(trans, CommandType.Text, SQL_GET_WALLET_ACCOUNTBALANCE, parms);

                if (objDR.Read())
                {
                    // The value goes through its string form and decimal.Parse, which uses the
                    // current culture's number format.
                    result = decimal.Parse(objDR["Account_Balance"].ToString());
                }
                // Closed before returning on the success path.
                objDR.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetWalletAccountBalance(...):" + ex.Message);
            }
        }
        #endregion


        #region FillEntity
        /// <summary>
        /// 填充成员会员基础信息实体
        /// </summary>
        /// <param name="entity">数据实体</param>
        /// <param name="dr">SQLDataReader</param>
        private void FillEntity(MemberBasicInfo entity, SqlDataReader dr)
        {
            // Column names must match the SELECT * result exactly; a missing column makes the
            // indexer throw IndexOutOfRangeException, which the calling method wraps.
            entity.MemberID = dr["MemberID"].ToString();
            entity.MemberName = dr["Member_Name"].ToString();
            entity.Sex = dr["Sex"].ToString();
            // Convert.ToDateTime on a DBNull value throws InvalidCastException, so a NULL in any
            // date column makes the whole lookup fail rather than return a default date.
            entity.BirthDate = Convert.ToDateTime(dr["BirthDate"]);
            // For text columns, DBNull.ToString() yields an empty string, so NULL text values are
            // mapped without error.
            entity.IDCardNo = dr["IDCardNo"].ToString();
            entity.Photo = dr["Photo"].ToString();
            entity.MobileNo = dr["MobileNo"].ToString();
            entity.WeixinNo = dr["WeixinNo"].ToString();
            entity.Email = dr["Email"].ToString();
            entity.Contact_Address = dr["Contact_Address"].ToString();
            entity.Postal_Code = dr["Postal_Code"].ToString();
            entity.Level_Code = dr["Level_Code"].ToString();
            entity.CardNo = dr["CardNo"].ToString();
            entity.Password = dr["Password"].ToString();
            // Decimal and int columns follow the same rule as dates: a NULL here throws
            // InvalidCastException.
            entity.Account_Balance = Convert.ToDecimal(dr["Account_Balance"]);
            entity.Account_Points = Convert.ToInt32(dr["Account_Points"]);
            entity.Introducer_ID = dr["Introducer_ID"].ToString();
            entity.Introducer_Name = dr["Introducer_Name"].ToString();
            entity.Create_Date = Convert.ToDateTime(dr["Create_Date"]);
            entity.Operate_Date = Convert.ToDateTime(dr["Operate_Date"]);
            entity.Operator_Code = dr["Operator_Code"].ToString();
            entity.Operator_Name = dr["Operator_Name"].ToString();
            entity.Salesman_Code = dr["Salesman_Code"].ToString();
            entity.Salesman_Name = dr["Salesman_Name"].ToString();
            entity.Shop_Code = dr["Shop_Code"].ToString();
            entity.Shop_Name = dr["Shop_Name"].ToString();
            entity.Last_Charge_Date = Convert.ToDateTime(dr["Last_Charge_Date"]);
            entity.Last_Consume_Date = Convert.ToDateTime(dr["Last_Consume_Date"]);
            entity.Last_Cosume_ShopID = dr["Last_Cosume_ShopID"].ToString();
            entity.Remark = dr["Remark"].ToString();
            entity.AccountBalance_Verification_Code = dr["AccountBalance_Verification_Code"].ToString();
            entity.AccountPoints_Verification_Code = dr["AccountPoints_Verification_Code"].ToString();
            entity.Status = dr["Status"].ToString();
            // These Total_* counters are read here even though SQL_INSERT does not write them;
            // their values come from the database defaults and the Update counter methods.
            entity.Total_Charge_Amount = Convert.ToDecimal(dr["Total_Charge_Amount"]);
            entity.Total_Withdraw_Amount = Convert.ToDecimal(dr["Total_Withdraw_Amount"]);
            entity.Total_Consume_Amount = Convert.ToDecimal(dr["Total_Consume_Amount"]);
            entity.Total_PointCardCharge_Amount = Convert.ToDecimal(dr["Total_PointCardCharge_Amount"]);
            entity.Total_PointCardConsume_Amount = Convert.ToDecimal(dr["Total_PointCardConsume_Amount"]);
			entity.Total_BeDonated_Amount =Convert.ToDecimal(dr["Total_BeDonated_Amount"]);
			entity.Total_DonatedConsume_Amount =Convert.ToDecimal(dr["Total_DonatedConsume_Amount"]);
        }
        
        
        #endregion


        #region 获取数据列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="topNum">读取前N条数据</param>
        /// <param name="sqlFilter">SQL筛选串</param>
        /// <param name="orderBy">排序方式</param>
        /// <returns>数据列表</returns>
        public DataTable GetMemberDataList(int topNum, string sqlFilter, string orderBy)
        {
            // A null filter is treated as empty, which adds no WHERE clause.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter; ;
            // Upper-casing and trimming make the check ignore case and leading spaces; it is a
            // plain prefix test, so any filter whose first characters are WHERE or AND is
            // rejected.
            string temp = sqlFilter.ToUpper().Trim();
            if (temp.StartsWith("WHERE"))
            {
                // This exception is raised before the try block, so it reaches the caller without
                // the CODE_PATH prefix.
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (temp.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // topNum is inserted into the TOP clause: 20 gives "SELECT TOP 20 m.*,d.Level_Name
            // FROM ...". The INNER JOIN leaves out members whose Level_Code has no dictionary row.
            string sql = string.Format(SQL_GETTOPLIST, topNum.ToString());

            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The filter is appended verbatim after "WHERE 1=1 AND", so it may refer to the
                // aliases m and d; a filter of "m.Sex='x'" gives "... WHERE 1=1 AND m.Sex='x'".
                sql += " WHERE 1=1 AND " + sqlFilter;
            }

            if (!string.IsNullOrEmpty(orderBy))
            {
                // orderBy is appended verbatim, so it must be valid ORDER BY text such as
                // "m.Create_Date DESC"; without it the rows chosen by TOP come in no guaranteed
                // order.
                sql += " ORDER BY " + orderBy;
            }

            try
            {
                // The SQL built here has no placeholders of its own; the shared parms field is
                // passed along with whatever an earlier call on this instance left in it.
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);

                // Only the first result table is returned; it is empty when nothing matches.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetMemberDataList(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">SQL筛选串</param>
        /// <param name="orderBy">排序方式</param>
        /// <returns>数据列表</returns>
        public DataTable GetMemberDataList(string sqlFilter, string orderBy)
        {
            // Same null handling and prefix checks as the TOP overload, again raised outside the
            // try.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter; ;
            string temp = sqlFilter.ToUpper().Trim();
            if (temp.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (temp.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // Uses the LEFT JOIN form, so members without a dictionary level still appear, with a
            // NULL Level_Name.
            string sql = SQL_GETLIST;

            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The filter is appended after "WHERE 1=1 AND", so the aliases m and d are in
                // scope.
                sql += " WHERE 1=1 AND " + sqlFilter;
            }

            if (!string.IsNullOrEmpty(orderBy))
            {
                // Without orderBy, the row order is whatever the database returns.
                sql += " ORDER BY " + orderBy;
            }

            try
            {
                // Passes the shared parms field as the other non-paged overload does.
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql, parms);

                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetMemberDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取数据列表(支持分页)
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="sqlFilter">SQL筛选串</param>
        /// <param name="orderBy">排序方式</param>
        /// <returns>数据列表</returns>
        public DataTable GetMemberDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // Same null handling and prefix checks as the other overloads, raised before the try.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string temp = sqlFilter.ToUpper().Trim();
            if (temp.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }

            if (temp.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // The whole LEFT JOIN query is wrapped in parentheses and passed as @TableName, so the
            // stored procedure receives it as a derived table instead of a table name.
            string sql = "(" + SQL_GETLIST + ")";

            //构建分页存储过程参数
            SqlParameter[] paras = new SqlParameter[]{
				 SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,sql)
				,SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter)
				,SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"MemberID")
				,SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy)
				,SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage)
				,SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
            };

            try
            {
                //执行分页查询
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paras);
                // Only the first result table from the procedure is returned.
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetMemberDataList(...):" + ex.Message);
            }
        }


        /// <summary>
        /// 获取成员会员基础信息记录数
        /// </summary>
        /// <param name="sqlFilter">sql筛选条件</param>
        /// <returns>记录数</returns>
        public int GetMemberDataListCnt(string sqlFilter)
        {
            try
            {
                // The checks here sit inside the try, so a rejected filter is rethrown with the
                // CODE_PATH prefix, unlike the list methods.
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string temp = sqlFilter.ToUpper().Trim();
                if (temp.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (temp.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // Only "WHERE " is added, with no 1=1, so the filter must be a complete
                    // condition on its own.
                    sqlFilter = "WHERE " + sqlFilter;
                }

                // Formats into the field itself: the first call replaces {0} with "(SELECT
                // m.*,d.Level_Name FROM ...) as t", and because the result no longer contains {0},
                // later calls on this instance leave it unchanged.
                SQL_GETLIST_CNT = string.Format(SQL_GETLIST_CNT, "(" + SQL_GETLIST + ") as t");

                // The filter applies to the derived table t, so it names its columns without the
                // m. or d. prefixes; for example, "Sex='x'" gives "SELECT COUNT(*) FROM (...) as t
                // WHERE Sex='x'".
                string sql = SQL_GETLIST_CNT + " " + sqlFilter;

                // COUNT(*) returns an int, so the direct cast of the scalar holds.
                int result = (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sql);

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetMemberDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取会员总账户余额
        /// </summary>
        /// <param name="sqlFilter">sql筛选条件</param>
        /// <param name="totalAccountBalance">总账户余额</param>
        public void GetTotalAccountBalance(string sqlFilter, out decimal totalAccountBalance)
        {
            // Assigned first, so the out value is 0 if the query finds no rows and also before any
            // exception leaves the method.
            totalAccountBalance = 0.0M;

            try
            {
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string temp = sqlFilter.ToUpper().Trim();
                if (temp.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }

                if (temp.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // As in the count method, the filter runs against the derived table t, so its
                    // columns are named without m. or d. prefixes.
                    sqlFilter = "WHERE " + sqlFilter;
                }

                // Formats into the field, so after the first call it holds the finished text and
                // later Format calls return it unchanged.
                SQL_GET_TOTALACCOUNTBALANCE = string.Format(SQL_GET_TOTALACCOUNTBALANCE, "(" + SQL_GETLIST + ") as t");

                string sql = SQL_GET_TOTALACCOUNTBALANCE + " " + sqlFilter;

                // Runs on its own connection from DBConfig.ConnectionString with no parameters;
                // any values must already be written into the filter text.
                SqlDataReader objDR = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sql);
                if (objDR.Read())
                {
                    // SUM over zero rows yields NULL, which arrives as DBNull, so an empty
                    // selection leaves the result at 0.
                    if (objDR["TotalAccountBalance"] != null && objDR["TotalAccountBalance"] != DBNull.Value)
                    {
                        // The lower-case name still resolves because the reader falls back to a
                        // case-insensitive column lookup when no exact match exists.
                        totalAccountBalance = Convert.ToDecimal(objDR["totalAccountBalance"]);
                    }
                }
                // The reader is closed before returning on the success path.
                objDR.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetTotalAccountBalance(...):" + ex.Message);
            }
        }
        #endregion
        
        #region GetParameters
        /// <summary>
        /// 获取成员会员基础信息参数列表
        /// </summary>
        /// <param name="entity">数据实体</param>
        /// <returns>参数列表</returns>
        private SqlParameter[] GetParameters(MemberBasicInfo entity)
        {
            // Names and SqlDbTypes line up one-to-one with the 33 placeholders in SQL_INSERT;
            // SqlClient binds text parameters by name, so the order here only helps with reading.
            SqlParameter[] parms = new SqlParameter[]{
					SQLHelper.MakeInParam("@MemberID",SqlDbType.VarChar,entity.MemberID)
					,SQLHelper.MakeInParam("@Member_Name",SqlDbType.VarChar,entity.MemberName)
					,SQLHelper.MakeInParam("@Sex",SqlDbType.VarChar,entity.Sex)
					,SQLHelper.MakeInParam("@BirthDate",SqlDbType.DateTime,entity.BirthDate)
					,SQLHelper.MakeInParam("@IDCardNo",SqlDbType.VarChar,entity.IDCardNo)
					,SQLHelper.MakeInParam("@Photo",SqlDbType.VarChar,entity.Photo)
					,SQLHelper.MakeInParam("@MobileNo",SqlDbType.VarChar,entity.MobileNo)
					,SQLHelper.MakeInParam("@WeixinNo",SqlDbType.VarChar,entity.WeixinNo)
					,SQLHelper.MakeInParam("@Email",SqlDbType.VarChar,entity.Email)
					,SQLHelper.MakeInParam("@Contact_Address",SqlDbType.VarChar,entity.Contact_Address)
					,SQLHelper.MakeInParam("@Postal_Code",SqlDbType.VarChar,entity.Postal_Code)
					,SQLHelper.MakeInParam("@Level_Code",SqlDbType.VarChar,entity.Level_Code)
					,SQLHelper.MakeInParam("@CardNo",SqlDbType.VarChar,entity.CardNo)
					,SQLHelper.MakeInParam("@Password",SqlDbType.VarChar,entity.Password)
					,SQLHelper.MakeInParam("@Account_Balance",SqlDbType.Decimal,entity.Account_Balance)
					,SQLHelper.MakeInParam("@Account_Points",SqlDbType.Int,entity.Account_Points)
					,SQLHelper.MakeInParam("@Introducer_ID",SqlDbType.VarChar,entity.Introducer_ID)
					,SQLHelper.MakeInParam("@Introducer_Name",SqlDbType.VarChar,entity.Introducer_Name)
					,SQLHelper.MakeInParam("@Create_Date",SqlDbType.DateTime,entity.Create_Date)
					,SQLHelper.MakeInParam("@Operate_Date",SqlDbType.DateTime,entity.Operate_Date)
					,SQLHelper.MakeInParam("@Operator_Code",SqlDbType.VarChar,entity.Operator_Code)
					,SQLHelper.MakeInParam("@Operator_Name",SqlDbType.VarChar,entity.Operator_Name)
					,SQLHelper.MakeInParam("@Salesman_Code",SqlDbType.VarChar,entity.Salesman_Code)
					,SQLHelper.MakeInParam("@Salesman_Name",SqlDbType.VarChar,entity.Salesman_Name)
					,SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,entity.Shop_Code)
					,SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,entity.Shop_Name)
					,SQLHelper.MakeInParam("@Last_Charge_Date",SqlDbType.DateTime,entity.Last_Charge_Date)
					,SQLHelper.MakeInParam("@Last_Consume_Date",SqlDbType.DateTime,entity.Last_Consume_Date)
					,SQLHelper.MakeInParam("@Last_Cosume_ShopID",SqlDbType.VarChar,entity.Last_Cosume_ShopID)
					,SQLHelper.MakeInParam("@Remark",SqlDbType.VarChar,entity.Remark)
					,SQLHelper.MakeInParam("@AccountBalance_Verification_Code",SqlDbType.VarChar,entity.AccountBalance_Verification_Code)
					,SQLHelper.MakeInParam("@AccountPoints_Verification_Code",SqlDbType.VarChar,entity.AccountPoints_Verification_Code)
					,SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,entity.Status)
            };

            // A new array is built on every call; Insert stores this one in the shared parms
            // field.
            return parms;
        }

        /// <summary>
        /// 获取会员编号主键参数
        /// </summary>
        /// <param name="memberID">会员编号</param>
        /// <returns>参数列表</returns>
        private SqlParameter[] GetKeyParameter(string memberID)
        {
            // One VarChar @MemberID parameter, used by Delete, both GetEntity overloads and
            // GetWalletAccountBalance, all of whose SQL keys on MemberID=@MemberID.
            SqlParameter[] parms = new SqlParameter[]{
                 SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID)
            };

            return parms;
        }
        #endregion
    }
}
