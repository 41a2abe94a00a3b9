/*
 * Builds one configuration object from three parts: business settings read from the System_Params
 * table, plus application and local settings that are only given fixed values here.
 * SystemConfig.Load calls BizConfig.Load, AppConfig.Load and LocalConfig.Load in that order, and
 * turns the first false result into an exception. BizConfig.Load reads the whole table once into a
 * DataTable and then looks up each key in memory, converting values to bool, int or float as it
 * goes. BizConfig also has static helpers that read or update a single row directly in the
 * database. These helpers share no state with a loaded BizConfig.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

using VA.Utils;

namespace PRINENOR.Modules.BrideDor.Core.Config
{
    /// <summary>
    /// 系统配置
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// Null until SystemConfig.Load assigns it; the same holds for the two properties below.
        /// </summary>
        public SystemConfig.BizConfig BizConfigInfo { get; set; }
        public SystemConfig.AppConfig AppConfigInfo { get; set; }
        public SystemConfig.LocalConfig LocalConfigInfo { get; set; }
        /// <summary>
        /// Leaves all three parts null; callers are expected to go through Load to get a filled
        /// instance.
        /// </summary>
        public SystemConfig()
        {

        }
        /// <summary>
        /// Loads business settings first, then application, then local. A failure stops the
        /// sequence, so later parts are never loaded, and the thrown message carries only the text
        /// of the underlying error, not the original exception.
        /// </summary>
        public static void Load(out SystemConfig configInfo)
        {
            configInfo = new SystemConfig();
            // Shared by the three calls below; each part's Load resets it to null before doing any
            // work, so a message never carries over from an earlier part.
            string errorMsg = null;

            //加载业务参数
            SystemConfig.BizConfig bizConfig = null;
            if (SystemConfig.BizConfig.Load(out bizConfig, out errorMsg))
            {
                configInfo.BizConfigInfo = bizConfig;
            }
            else
            {
                // Only ex.Message from BizConfig.Load reaches here, for example a parse error or a
                // missing row, so the original exception type and stack trace are gone.
                throw new Exception("加载SystemConfig.BizConfig失败：" + errorMsg);
            }

            //加载应用程序参数
            SystemConfig.AppConfig appConfig = null;
            if (SystemConfig.AppConfig.Load(out appConfig, out errorMsg))
            {
                configInfo.AppConfigInfo = appConfig;
            }
            else
            {
                throw new Exception("加载SystemConfig.AppConfig失败：" + errorMsg);
            }

            //加载本地参数
            SystemConfig.LocalConfig localConfig = null;
            if (SystemConfig.LocalConfig.Load(out localConfig, out errorMsg))
            {
                configInfo.LocalConfigInfo = localConfig;
            }
            else
            {
                throw new Exception("加载SystemConfig.LocalConfig失败：" + errorMsg);
            }
        }

        /// <summary>
        /// Holds business settings whose values come from the ConfigKey/ConfigValue rows of the
        /// System_Params table. Most properties are read-only outside the class, so only Load can
        /// change their backing fields.
        /// </summary>
        public class BizConfig
        {
            /// <summary>
            /// Each constant equals its own name and must match a ConfigKey value in System_Params.
            /// Load reads every one of them, so a key missing from the table makes the whole load
            /// fail.
            /// </summary>
            public class ConfigKey
            {
                public const string SYSTEM_ISINSTALLED = "SYSTEM_ISINSTALLED";
                public const string SHOP_ID = "SHOP_ID";
                public const string COMPANY_NAME = "COMPANY_NAME";
                public const string COMPANY_PHONE = "COMPANY_PHONE";
                public const string COMPANY_ADDRESS = "COMPANY_ADDRESS";

                public const string GOODS_STOCKINIT_STATUS = "GOODS_STOCKINIT_STATUS";
                public const string GIFT_STOCKINIT_STATUS = "GIFT_STOCKINIT_STATUS";

                public const string POINT_XS_CONSUME_DONATE = "POINT_XS_CONSUME_DONATE";
                public const string POINT_XS_EQUAL_MONEY = "POINT_XS_EQUAL_MONEY";
                public const string CHARGEITEM_APPLY_STOCKMANAGE ="CHARGEITEM_APPLY_STOCKMANAGE";
                public const string GIFT_APPLY_STOCKMANAGE = "GIFT_APPLY_STOCKMANAGE";
                public const string PRINT_WALLET_CHARGE_BILL = "PRINT_WALLET_CHARGE_BILL";
                public const string PRINT_CONSUME_CHARGE_BILL = "PRINT_CONSUME_CHARGE_BILL";
                public const string NOTIFY_MEMBER_WHEN_CHARGED = "NOTIFY_MEMBER_WHEN_CHARGED";
                public const string NOTIFY_MEMBER_WHEN_WITHDRAWED = "NOTIFY_MEMBER_WHEN_WITHDRAWED";
                public const string NOTIFY_MEMBER_WHEN_CONSUMED = "NOTIFY_MEMBER_WHEN_CONSUMED";

                public const string ITEM_COUNT_PERBILL = "ITEM_COUNT_PERBILL";
                public const string TIMESPAN_ZAOSHANG = "TIMESPAN_ZAOSHANG";
                public const string TIMESPAN_ZHONGWU = "TIMESPAN_ZHONGWU";
                public const string TIMESPAN_WANSHANG = "TIMESPAN_WANSHANG";
                public const string ORDERREMIND_FIRST_TIMESPAN = "ORDERREMIND_FIRST_TIMESPAN";
                public const string ORDERREMIND_MIN_TIMESPAN = "ORDERREMIND_MIN_TIMESPAN";
                public const string CONSUMECHARGE_CX_TIMELIMIT = "CONSUMECHARGE_CX_TIMELIMIT";
                public const string WALLETCHARGE_CX_TIMELIMIT = "WALLETCHARGE_CX_TIMELIMIT";
                public const string VISIT_LIMIT_BY_IP = "VISIT_LIMIT_BY_IP";
                public const string VISIT_IPLIMIT_MODE = "VISIT_IPLIMIT_MODE";
                public const string VISIT_IPLIMIT_LIST = "VISIT_IPLIMIT_LIST";
                public const string GLOBAL_SHOP_CODE = "GLOBAL_SHOP_CODE";
                public const string MEMBER_PLAT_SITEURL = "MEMBER_PLAT_SITEURL";
                public const string MEMBER_PLAT_INTERFACE_PASSWORD = "MEMBER_PLAT_INTERFACE_PASSWORD";
                public const string CHARGEITEM_DISPLAY_MODE = "CHARGEITEM_DISPLAY_MODE";
            }

            /// <summary>
            /// These initial values only survive on an instance that has not been filled by Load; a
            /// successful Load overwrites every field declared here.
            /// </summary>
            private int _Point_XS_Consume_Donate = 1;
            private int _Point_XS_Equal_Money = 1;
            private bool _System_IsInstalled = true;
            private bool _ChargeItem_Apply_StockManage = true;
            private bool _Gift_Apply_StockManage = true;
            private bool _PrintWalletChargeBill = true;         //充值时打印单据
            private bool _PrintConsumeChargeBill = true;            //消费时打印单据
            private bool _NotifyMemberWhenCharged = true; //通知会员充值
            private bool _NotifyMemberWhenWithdrawed = true;//通知会员系统退款
            private bool _NotifyMemberWhenConsumed = true;      //通知会员消费
            private int _Item_Count_PerBill = 5;                //单据行项目的默认条数
            private int _OrderRemind_First_Timespan = 5;  //消费消息提醒间隔          
            /// <summary>
            /// No initializer, so it is 0 until Load sets it.
            /// </summary>
            private int _OrderRemind_Min_Timespan;
            /// <summary>
            /// Initialized to 24, like the next field, until Load replaces it with the parsed table
            /// value.
            /// </summary>
            private float _ConsumeCharge_Cx_TimeLimit = 24;//消费储值撤销时间限制
            private float _WalletCharge_Cx_TimeLimit = 24;//单独储值撤销时间限制
            private string _Visit_Limit_By_IP = "";
            private string _Visit_IPLimit_Mode = "";
            private string _Visit_IPLimit_List = "";
            private string _Global_Shop_Code = "";
            private string _Member_Plat_SiteURL = "";
            private string _Member_Plat_Interface_Password = "";
            private string _ChargeItem_Display_Mode = ""; //项目组合售卖时，服务项目在选择面板的显示模式
            /// <summary>
            /// The shop and company fields have no initializer, so they stay null until Load runs.
            /// </summary>
            private string _Shop_ID;
            private string _Company_Name;
            private string _Company_Phone;
            private string _Company_Address;
            public string Shop_ID {
                get { return _Shop_ID; }
                set { _Shop_ID = value; }
            }
            public string Company_Name {
                get { return _Company_Name; }
                set { _Company_Name = value; }
            }
            public string Company_Phone {
                get { return _Company_Phone; }
                set { _Company_Phone = value; }
            }
            public string Company_Address {
                get { return _Company_Address; }
                set { _Company_Address = value; }
            }

            /// <summary>
            /// Returns a fixed string; it is not read from System_Params, so Load has no effect on
            /// it.
            /// </summary>
            public string MemberAccountVerificationKey { get { return "<MEMBER_ACCOUNT_VERIFICATION_KEY>"; } }//用于验证会员账户数据完整性的秘钥

            /* 卡让利 */
            public int Point_XS_Consume_Donate { get { return _Point_XS_Consume_Donate; } }
            /// <summary>
            /// Parsed with int.Parse in Load; the property has no setter.
            /// </summary>
            public int Point_XS_Equal_Money { get { return _Point_XS_Equal_Money; } }

            /* 单据编号 */
            public string NormalBillNo_Prefix { get { return "S"; } }
            /// <summary>
            /// The bill number prefixes are constants and are not read from the table.
            /// </summary>
            public string CXBillNo_Prefix { get { return "T"; } }

            /// <summary>
            /// Charge items and gifts use the same inbound and outbound prefixes, "R" and "C", so a
            /// prefix alone does not tell the two kinds of bill apart.
            /// </summary>
            public string ChargeItemInBillNo_Prefix { get { return "R"; } }
            public string ChargeItemOutBillNo_Prefix { get { return "C"; } }

            public string GiftInBillNo_Prefix { get { return "R"; } }
            public string GiftOutBillNo_Prefix { get { return "C"; } }

            /* 是否安装 */
            public bool System_IsInstalled { get { return _System_IsInstalled; } }



            /* 库存 */
            public bool ChargeItem_Apply_StockManage { get { return _ChargeItem_Apply_StockManage; } }
            /// <summary>
            /// True only when the table value is exactly "1"; see the comparison in Load.
            /// </summary>
            public bool Gift_Apply_StockManage { get { return _Gift_Apply_StockManage; } }

            /* 单据打印 */
            public bool PrintWalletChargeBill//充值时打印单据
            { get { return _PrintWalletChargeBill; } }
            /// <summary>
            /// Like the other flags, set only by Load, through the private field.
            /// </summary>
            public bool PrintConsumeChargeBill//消费时打印单据
            { get { return _PrintConsumeChargeBill; } }

            /* 信息消息提醒 */
            public bool NotifyMemberWhenCharged//通知会员充值
            { get { return _NotifyMemberWhenCharged; } }
            public bool NotifyMemberWhenWithdrawed//通知会员系统退款
            { get { return _NotifyMemberWhenWithdrawed; } }
            public bool NotifyMemberWhenConsumed  //通知会员消费
            { get { return _NotifyMemberWhenConsumed; } }

            /* 单据行项目的 条数控制 */
            public int Item_Count_PerBill//单据行项目的默认条数
            { get { return _Item_Count_PerBill; } }

            /// <summary>
            /// The three period strings are stored as raw text; no parsing or format check happens
            /// in this class.
            /// </summary>
            private string _Timespan_Zaoshang;
            private string _Timespan_Zhongwu;
            private string _Timespan_Wanshang;

            /// <summary>
            /// Unlike the flags above, these properties have public setters, so callers can change
            /// a loaded value in memory without touching the database.
            /// </summary>
            public string Timespan_Zaoshang//早上时段
            {
                get { return _Timespan_Zaoshang; }
                set { _Timespan_Zaoshang = value; }
            }
            public string Timespan_Zhongwu//中午时段
            {
                get { return _Timespan_Zhongwu; }
                set { _Timespan_Zhongwu = value; }
            }
            public string Timespan_Wanshang//晚上时段
            {
                get { return _Timespan_Wanshang; }
                set { _Timespan_Wanshang = value; }
            }

            /* 消费提醒  */
            public int OrderRemind_First_Timespan//消费消息提醒间隔          
            {
                // Load fills this with int.Parse, so a non-integer table value such as "5.5" fails
                // the whole load.
                get { return _OrderRemind_First_Timespan; }
                set { _OrderRemind_First_Timespan = value; }
            }
            /// <summary>
            /// The setter is public like the ones below, so a loaded value can be replaced at
            /// runtime without a database write.
            /// </summary>
            public int OrderRemind_Min_Timespan
            {
                get { return _OrderRemind_Min_Timespan; }
                set { _OrderRemind_Min_Timespan = value; }
            }
            public float ConsumeCharge_Cx_TimeLimit //消费储值撤销时间限制
            {
                get { return _ConsumeCharge_Cx_TimeLimit; }
                set { _ConsumeCharge_Cx_TimeLimit = value; }
            }
            public float WalletCharge_Cx_TimeLimit  //单独储值撤销时间限制
            {
                // Parsed with float.Parse, so fractional values such as "0.5" are accepted.
                get { return _WalletCharge_Cx_TimeLimit; }
                set { _WalletCharge_Cx_TimeLimit = value; }
            }
            public string Visit_Limit_By_IP                 //访问限制模式
            {
                get { return _Visit_Limit_By_IP; }
                set { _Visit_Limit_By_IP = value; }
            }
            public string Visit_IPLimit_Mode       //IP限制模式
            {
                get { return _Visit_IPLimit_Mode; }
                set { _Visit_IPLimit_Mode = value; }
            }
            public string Visit_IPLimit_List      //IP限制访问表
            {
                get { return _Visit_IPLimit_List; }
                set { _Visit_IPLimit_List = value; }
            }
            public string Global_Shop_Code //用于标识该门店的全局编码
            {
                get { return _Global_Shop_Code; }
                set { _Global_Shop_Code = value; }
            }

            //连接会员平台的参数
            public string Member_Plat_SiteURL //会员平台地址
            {
                get { return _Member_Plat_SiteURL; }
                set { _Member_Plat_SiteURL = value; }
            }
            public string Member_Plat_Interface_Password //会员平台接口密码
            {
                get { return _Member_Plat_Interface_Password; }
                set { _Member_Plat_Interface_Password = value; }
            }
            public string ChargeItem_Display_Mode   //项目组合售卖时，服务项目在选择面板的显示模式
            {
                get { return _ChargeItem_Display_Mode; }
                set { _ChargeItem_Display_Mode = value; }
            }

            /// <summary>
            /// Builds a new BizConfig from a single full read of System_Params. Any exception,
            /// whether a database error, a missing key or a bad number, is caught and turned into
            /// false plus errorMsg. On failure config is left holding the partly filled object
            /// rather than null.
            /// </summary>
            public static bool Load(out SystemConfig.BizConfig config, out string errorMsg)
            {
                config = null;
                errorMsg = null;
                try
                {
                    config = new SystemConfig.BizConfig();

                    // One query fetches all rows; every GetConfigValue call below searches this
                    // in-memory table instead of querying again.
                    DataTable dtbConfigData = GetConfigItemDataList();

                    //参数配置：是否安装
                    config._System_IsInstalled = GetConfigValue(dtbConfigData, ConfigKey.SYSTEM_ISINSTALLED).ToString() == "1" ? true : false;

                    //参数配置：本门店的编码
                    config._Shop_ID = GetConfigValue(dtbConfigData, ConfigKey.SHOP_ID);

                    //参数配置：公司名称，电话和地址
                    config._Company_Name = GetConfigValue(dtbConfigData, ConfigKey.COMPANY_NAME);
                    // String settings are copied as-is; an empty or NULL ConfigValue becomes ""
                    // and is accepted without error.
                    config._Company_Phone = GetConfigValue(dtbConfigData, ConfigKey.COMPANY_PHONE);
                    config._Company_Address = GetConfigValue(dtbConfigData, ConfigKey.COMPANY_ADDRESS);

                    //参数配置：卡让利方式，积分和充值金额的等值关系，是否启动库存
                    config._Point_XS_Consume_Donate = int.Parse(GetConfigValue(dtbConfigData, ConfigKey.POINT_XS_CONSUME_DONATE));
                    // int.Parse throws on values such as "", "1.5" or "abc"; the exception is
                    // caught below and Load returns false.
                    config._Point_XS_Equal_Money = int.Parse(GetConfigValue(dtbConfigData, ConfigKey.POINT_XS_EQUAL_MONEY));

                    // Only the exact text "1" gives true; "0", "true", " 1" or an empty value all
                    // give false.
                    config._ChargeItem_Apply_StockManage = GetConfigValue(dtbConfigData, ConfigKey.CHARGEITEM_APPLY_STOCKMANAGE) == "1" ? true : false;
                    config._Gift_Apply_StockManage = GetConfigValue(dtbConfigData, ConfigKey.GIFT_APPLY_STOCKMANAGE) == "1" ? true : false;

                    //参数配置：充值时打印单据
                    config._PrintWalletChargeBill = GetConfigValue(dtbConfigData, ConfigKey.PRINT_WALLET_CHARGE_BILL) == "1" ? true : false;

                    //参数配置：消费时打印单据
                    config._PrintConsumeChargeBill = GetConfigValue(dtbConfigData, ConfigKey.PRINT_CONSUME_CHARGE_BILL) == "1" ? true : false;


                    //参数配置：通知会员充值
                    config._NotifyMemberWhenCharged = GetConfigValue(dtbConfigData, ConfigKey.NOTIFY_MEMBER_WHEN_CHARGED) == "1" ? true : false;

                    //参数配置：通知会员系统退款
                    config._NotifyMemberWhenWithdrawed = GetConfigValue(dtbConfigData, ConfigKey.NOTIFY_MEMBER_WHEN_WITHDRAWED) == "1" ? true : false;

                    //参数配置：通知会员消费
                    config._NotifyMemberWhenConsumed = GetConfigValue(dtbConfigData, ConfigKey.NOTIFY_MEMBER_WHEN_CONSUMED) == "1" ? true : false;


                    //参数配置：单据行项目的默认条数
                    config._Item_Count_PerBill = int.Parse(GetConfigValue(dtbConfigData, ConfigKey.ITEM_COUNT_PERBILL));

                    //参数配置：时段划分规则
                    config.Timespan_Zaoshang = GetConfigValue(dtbConfigData, ConfigKey.TIMESPAN_ZAOSHANG);
                    // The three period values are copied as text; their format is not checked
                    // here.
                    config.Timespan_Zhongwu = GetConfigValue(dtbConfigData, ConfigKey.TIMESPAN_ZHONGWU);
                    config.Timespan_Wanshang = GetConfigValue(dtbConfigData, ConfigKey.TIMESPAN_WANSHANG);

                    //参数配置：消费提醒
                    config.OrderRemind_First_Timespan = int.Parse(GetConfigValue(dtbConfigData, ConfigKey.ORDERREMIND_FIRST_TIMESPAN));
                    // An empty value fails int.Parse and fails the load, even though the field
                    // would otherwise default to 0.
                    config.OrderRemind_Min_Timespan = int.Parse(GetConfigValue(dtbConfigData, ConfigKey.ORDERREMIND_MIN_TIMESPAN));

                    //参数配置：消费储值撤销时间限制，单独储值撤销时间限制
                    config.ConsumeCharge_Cx_TimeLimit = float.Parse(GetConfigValue(dtbConfigData, ConfigKey.CONSUMECHARGE_CX_TIMELIMIT));
                    // float.Parse follows the current thread culture, so the decimal separator
                    // expected in the stored text depends on that culture.
                    config.WalletCharge_Cx_TimeLimit = float.Parse(GetConfigValue(dtbConfigData, ConfigKey.WALLETCHARGE_CX_TIMELIMIT));

                    //参数配置：访问限制
                    config.Visit_Limit_By_IP = GetConfigValue(dtbConfigData, ConfigKey.VISIT_LIMIT_BY_IP);
                    // The three access-limit values are stored as plain strings; this class does
                    // not interpret them.
                    config.Visit_IPLimit_Mode = GetConfigValue(dtbConfigData, ConfigKey.VISIT_IPLIMIT_MODE);
                    config.Visit_IPLimit_List = GetConfigValue(dtbConfigData, ConfigKey.VISIT_IPLIMIT_LIST);

                    //连接会员平台的参数
                    config.Global_Shop_Code = GetConfigValue(dtbConfigData, ConfigKey.GLOBAL_SHOP_CODE);
                    // Copied with no format check, so an empty value is kept as "".
                    config.Member_Plat_SiteURL = GetConfigValue(dtbConfigData, ConfigKey.MEMBER_PLAT_SITEURL);
                    // Read the same way as the other strings; it is held in memory as plain text
                    // on the loaded object.
                    config.Member_Plat_Interface_Password = GetConfigValue(dtbConfigData, ConfigKey.MEMBER_PLAT_INTERFACE_PASSWORD);

                    //参数配置：服务项目在选择面板的显示模式
                    config.ChargeItem_Display_Mode = GetConfigValue(dtbConfigData, ConfigKey.CHARGEITEM_DISPLAY_MODE);

                    // Reached only when every key was found and every numeric conversion
                    // succeeded.
                    return true;
                }
                catch (Exception ex)
                {
                    // config is not reset here, so a caller that ignores the false result would
                    // see a partly filled object.
                    errorMsg = ex.Message;
                    return false;
                }

            }

            /// <summary>
            /// Looks up one key in the table returned by GetConfigItemDataList. Indexing [0] on an
            /// empty Select result throws IndexOutOfRangeException when the key is missing, and the
            /// first match wins when a key appears twice. A NULL ConfigValue comes back as ""
            /// because DBNull.ToString() returns an empty string.
            /// </summary>
            private static string GetConfigValue(DataTable dtbConfigData, string key)
            {
                // For key SHOP_ID the filter expression is ConfigKey='SHOP_ID'.
                return dtbConfigData.Select("ConfigKey='" + key + "'")[0]["ConfigValue"].ToString();
            }

            /// <summary>
            /// Writes one value through a parameterized UPDATE. It never inserts, so a key with no
            /// row returns false. A BizConfig that is already loaded keeps its old value until Load
            /// runs again.
            /// </summary>
            public static bool UpdateConfigItemToDB(string configKey, string configValue)
            {
                try
                {
                    // The table name is built from DBConfig.Tb_Prefix followed by System_Params,
                    // the same table that the read methods use.
                    string SQLString = "UPDATE " + DBConfig.Tb_Prefix + "System_Params SET ConfigValue=@ConfigValue WHERE ConfigKey=@ConfigKey";
                    SqlParameter[] param ={
                                           SQLHelper.MakeInParam("@ConfigValue",SqlDbType.VarChar,configValue),
                                           SQLHelper.MakeInParam("@ConfigKey",SqlDbType.VarChar,configKey)
                                       };
                    int rowcounts = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQLString, param);
                    // True when at least one row changed, so duplicate rows for a key are all
                    // updated and still give true.
                    return rowcounts > 0 ? true : false;
                }
                catch (Exception ex)
                {
                    // Any database error is rethrown as a new exception with a method-name prefix
                    // on the message, and the inner exception is not attached.
                    throw new Exception("Config.SystemConfig.UpdateConfigItem(...):" + ex.Message);
                }
            }   //常用的配置修改

            //参数读取：从数据库读取单个参数值
            public static string GetConfigItemValueFromDB(string configKey)
            {
                // Stays "" when no row matches, and also when the row's value is empty or NULL, so
                // both cases reach the throw below.
                string confValue = "";
                try
                {
                    SqlParameter[] param ={
                                            SQLHelper.MakeInParam("@ConfigKey",SqlDbType.VarChar,configKey)
                                        };
                    string selectSQL = "SELECT ConfigValue from " + DBConfig.Tb_Prefix + "System_Params WHERE ConfigKey=@ConfigKey";
                    SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, selectSQL, param);
                    // Only the first row is read; any duplicate rows for the key are ignored.
                    if (reader.Read())
                    {
                        confValue = reader["ConfigValue"].ToString();
                    }
                    // The reader is closed before the emptiness check, so the not-found path does
                    // not leave it open.
                    reader.Close();
                    if (string.IsNullOrEmpty(confValue))
                    {
                        // Unlike GetConfigValue, an empty value counts as an error here.
                        throw new Exception("未能找到参数“" + configKey + "”的值！");
                    }
                    return confValue;
                }
                catch (Exception ex)
                {
                    // Also wraps the not-found exception above, so that message arrives with this
                    // prefix in front.
                    throw new Exception("Config.SystemConfig.GetConfigItemValue(...):" + ex.Message);
                }

            }

            /// <summary>
            /// Returns every column of System_Params, which must include the ConfigKey and
            /// ConfigValue columns that GetConfigValue filters and reads. Only the first result
            /// table of the dataset is used.
            /// </summary>
            public static DataTable GetConfigItemDataList()
            {
                try
                {
                    string selectSQL = "SELECT * from " + DBConfig.Tb_Prefix + "System_Params";
                    DataTable dtbReturn = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, selectSQL).Tables[0];
                    return dtbReturn;
                }
                catch (Exception ex)
                {
                    // Load catches this exception and returns its message in errorMsg.
                    throw new Exception("Config.SystemConfig.GetConfigItemDataList(...):" + ex.Message);
                }
            }

        }

        /// <summary>
        /// Reads no external source; Load only sets Prop1 to "1".
        /// </summary>
        public class AppConfig
        {
            public string Prop1 { get; set; }

            /// <summary>
            /// Follows the same out-parameter pattern as BizConfig.Load, so SystemConfig.Load can
            /// treat all three parts the same way.
            /// </summary>
            public static bool Load(out SystemConfig.AppConfig config, out string errorMsg)
            {
                config = null;
                errorMsg = null;
                try
                {
                    config = new SystemConfig.AppConfig();
                    config.Prop1 = "1";

                    return true;
                }
                catch (Exception ex)
                {
                    errorMsg = ex.Message;
                    return false;
                }
            }
        }

        /// <summary>
        /// Like AppConfig, it reads nothing and only fixes Prop1 at "1".
        /// </summary>
        public class LocalConfig
        {
            public string Prop1 { get; set; }

            /// <summary>
            /// Setting a constant cannot throw, so in practice this method returns true every time.
            /// </summary>
            public static bool Load(out SystemConfig.LocalConfig config, out string errorMsg)
            {
                config = null;
                errorMsg = null;

                try
                {
                    config = new SystemConfig.LocalConfig();
                    config.Prop1 = "1";

                    return true;
                }
                catch (Exception ex)
                {
                    errorMsg = ex.Message;
                    return false;
                }
            }
        }

    }
}
