/*
 * Assembles a SystemConfig from three parts in a fixed order: business, application, then local.
 * Each part has its own static Load that reports failure as false plus a message instead of
 * throwing. SystemConfig.Load turns a false into an exception naming the part, so a failed part
 * stops loading and the parts after it are not tried. BizConfig's settings are fixed values in
 * code; its static helpers read and write rows of the prefixed System_Params table through
 * SQLHelper, with ConfigKey and ConfigValue sent as parameters. AppConfig and LocalConfig only set
 * Prop1 to "1".
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using LanlaRia.PrintService.Main.ClassLib.DataAccess;

namespace LanlaRia.PrintService.Main.ClassLib.Config
{
    /// <summary>
    /// 配置信息
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// 加载配置
        /// </summary>
        /// <param name="configInfo"></param>
        public static void Load(
                out SystemConfig configInfo)
        {
            configInfo = new SystemConfig();
            // errorMsg is shared by the three loads. Each part's Load sets it to null first, so a
            // reported message comes from the part that just failed.
            string errorMsg = null;

            //系统业务配置 
            BizConfig bizConfigInfo=null;
            // Business settings load first. A failure here throws, with errorMsg appended, before
            // AppConfig or LocalConfig is attempted.
            if (BizConfig.Load(out bizConfigInfo, out errorMsg))
            {
                configInfo.BizConfigInfo = bizConfigInfo;
            }
            else
            {
                throw new System.Exception("加载SystemConfig.BizConfig失败：" + errorMsg);
            }

            //应用程序配置 
            AppConfig appConfigInfo=null;
            if (AppConfig.Load(out appConfigInfo, out errorMsg))
            {
                configInfo.AppConfigInfo = appConfigInfo;
            }
            else
            {
                throw new System.Exception("加载SystemConfig.AppConfig失败：" + errorMsg);
            }

            //本地设置文件配置 
            LocalConfig localConfigInfo = null;
            if (LocalConfig.Load(out localConfigInfo, out errorMsg))
            {
                configInfo.LocalConfigInfo = localConfigInfo;
            }
            else
            {
                throw new System.Exception("加载SystemConfig.LocalConfig失败：" + errorMsg);
            }
        }


        /// <summary>
        /// 系统参数（业务逻辑配置--业务逻辑的属性配置项，存于数据库System_Params,需程序可控性修改） 
        /// 业务组件可直接直接使用此配置，包括应用程序
        /// </summary>
        public BizConfig BizConfigInfo { get; set; }

        /// <summary>
        /// 应用程序配置--应用界面的属性配置项，为后期扩展保留 
        /// </summary>
        public AppConfig AppConfigInfo { get; set; }

        /// <summary>
        /// 设置文件配置--应用程序的属性配置项
        /// </summary>
        public LocalConfig LocalConfigInfo { get; set; }


        #region 业务配置

        /// <summary>
        /// 业务配置
        /// </summary>
        public class BizConfig
        {
            #region 业务配置属性

            /// <summary>
            /// 验证码秘钥 
            /// </summary>
            public string MemberAccountVerificationKey
            {
                get
                {
                    return "YOUR_VERIFICATION_KEY";
                }
            }

            /// <summary>
            /// 积分换算：XS积分 = 1个当地货币
            /// </summary>
            public int PointXS
            {
                get
                {
                    return 1;
                }
            }

            /// <summary>
            /// 普通作业单前缀
            /// </summary>
          public string NormalBillNo_Prefix
            {
                get
                {
                    return "S";
                }
            }

            /// <summary>
            /// CX单前缀
            /// </summary>
            public string CXBillNo_Prefix
            {
                get
                {
                    return "T";
                }
            }

            /// <summary>
            /// 充值入库单前缀
            /// </summary>
            public string ChargeItemInBillNo_Prefix
            {
                // Charge-item and gift inbound bills both use R, and both outbound kinds use C, so
                // the prefix alone does not tell those bill kinds apart.
                get
                {
                    return "R";
                }
            }

            /// <summary>
            /// 充值出库单前缀
            /// </summary>
            public string ChargeItemOutBillNo_Prefix
            {
                get
                {
                    return "C";
                }
            }

            /// <summary>
            /// 赠品入库单前缀
            /// </summary>
            public string GiftInBillNo_Prefix
            {
                get
                {
                    return "R";
                }
            }

            /// <summary>
            /// 赠品出库单前缀
            /// </summary>
            public string GiftOutBillNo_Prefix
            {
                get
                {
                    return "C";
                }
            }


            /// <summary>
                /// 充值商品是否启用库存管理
                /// </summary>
                public bool ChargeItem_Apply_StockManage
                {
                    // These flags have only getters that return constants, so they cannot be
                    // switched at run time or through System_Params.
                    get
                    {
                        return true;
                    }
                }


            /// <summary>
                /// 赠品(充值）商品是否启用库存管理
                /// </summary>
                public bool Gift_Apply_StockManage
                {
                    get
                    {
                        return true;
                    }
                }


            /// <summary>
            /// 是否打印充值单
            /// </summary>
            public bool PrintWalletChargeBill
            {
                get
                {
                    return true;
                }
            }


            /// <summary>
            /// 是否在会员消费时打印充值单
            /// </summary>
            public bool PrintConsumeChargeBill
            {
                get
                {
                    return true;
                }
            }

            #endregion

            #region 配置文件的Key
            /// <summary>
            /// 配置文件的Key
            /// </summary>
            public class ConfigKey
            {
                public const string COMPANY_NAME = "COMPANY_NAME";//公司名称
                public const string COMPANY_PHONE = "COMPANY_PHONE";//公司电话
                public const string COMPANY_ADDRESS = "COMPANY_ADDRESS";//公司地址
            }

            #endregion

            /// <summary>
            /// 加载配置
            /// </summary>
            /// <param name="config"></param>
            public static bool Load(out BizConfig config, out string errorMsg)
            {
                // Both out values are set before the try, so they are defined on every path. The
                // catch returns false with the exception text instead of throwing.
                config = null;
                errorMsg = null;
                try
                {
                    config = new BizConfig();

                    return true;
                }
                catch (System.Exception ex)
                {
                    errorMsg = ex.Message;
                    return false;
                }
            }

            /// <summary>
            /// 更新系统配置项
            /// </summary>
            public static bool UpdateConfigItemToDB(string configKey, string configValue)
            {
                try
                {
                    // Parameterized UPDATE on the prefixed System_Params table. It returns true
                    // when at least one row changed, so a ConfigKey with no row gives false rather
                    // than an error. Database errors are rethrown with a Config.SystemConfig
                    // prefix.
                    string sqlString = "UPDATE " + DBConfig.Tb_Prefix + "System_Params SET ConfigValue=@ConfigValue WHERE ConfigKey=@ConfigKey";
                    SqlParameter[] parms = {
                                                SQLHelper.MakeInParam("@ConfigValue",SqlDbType.VarChar,configValue),
                                                SQLHelper.MakeInParam("@ConfigKey",SqlDbType.VarChar,configKey)
                                            };

                    int retVal = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, sqlString, parms);
                    return (retVal > 0) ? true : false;
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception("Config.SystemConfig.UpdateConfigItem(...):" + ex.Message);
                }
            }

            /// <summary>
            /// 返回配置项的值（不适宜多次调用）
            /// </summary>
            public static string GetConfigItemValueFromDB(string configKey)
            {
                // str starts empty and is filled from the first matching row only. The reader is
                // closed before the emptiness check below.
                string str = "";
                try
                {
                    SqlParameter[] parms = { SQLHelper.MakeInParam("@ConfigKey", SqlDbType.VarChar, configKey) };
                    string sqlString = "SELECT ConfigValue from " + DBConfig.Tb_Prefix + "System_Params WHERE ConfigKey=@ConfigKey";
                    SqlDataReader dr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sqlString, parms);
                    if (dr.Read())
                    {
                        str = dr["ConfigValue"].ToString();
                    }
                    dr.Close();

                    // Three cases end as the same not-found exception, which the catch then
                    // rewraps: a missing row, a NULL ConfigValue (DBNull.ToString() yields an
                    // empty string) and a stored empty string.
                    if (string.IsNullOrEmpty(str))
                    {
                        throw new System.Exception("未能找到参数“" + configKey + "”的值！");
                    }
                    else
                    {
                        return str;
                    }
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception("Config.SystemConfig.GetConfigItemValue(...):" + ex.Message);
                }
            }


            /// <summary>
            /// 获取配置项列表
            /// </summary>
            public static DataTable GetConfigItemDataList()
            {
                try
                {
                    // Reads the whole table with SELECT * and returns the first result table of
                    // the DataSet.
                    string sqlCommand = "SELECT * from " + DBConfig.Tb_Prefix + "System_Params";
                    DataTable dtb = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlCommand).Tables[0];
                    return dtb;
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception("Config.SystemConfig.GetConfigItemDataList(...):" + ex.Message);
                }
            }
        }
        #endregion

        #region 应用程序配置
        /// <summary>
        /// 应用程序配置
        /// </summary>
        public class AppConfig
        {
            #region  业务配置属性
            public string Prop1 { get; set; }
            #endregion 
            /// <summary>
            /// 加载配置
            /// </summary>
            /// <param name="config"></param>
            public static bool Load(out AppConfig config, out string errorMsg)
            {
                config = null;
                errorMsg = null;
                try
                {
                    config = new AppConfig();

                    //初始化属性（默认值）
                    config.Prop1 = "1";

                    return true;
                }
                catch (System.Exception ex)
                {
                    errorMsg = ex.Message;
                    return false;
                }
            }
        }
        #endregion

        #region 本地设置文件配置
        /// <summary>
        /// 本地设置文件配置
        /// </summary>
        public class LocalConfig
        {
            #region  业务配置属性
            public string Prop1 { get; set; }
            #endregion

            #region 业务配置方法

            /// <summary>
            /// 加载配置参数
            /// </summary>
            public static bool Load(out LocalConfig config, out string errorMsg)
            {
                config = null;
                errorMsg = null;
                try
                {
                    // Like AppConfig, LocalConfig sets Prop1 to "1" and reads nothing from disk
                    // here.
                    config = new LocalConfig();

                    config.Prop1 = "1";
                    return true;
                }
                catch (System.Exception ex)
                {
                    errorMsg = ex.Message;
                    return false;
                }
            }

            #endregion 
        }
        #endregion
    }
}
