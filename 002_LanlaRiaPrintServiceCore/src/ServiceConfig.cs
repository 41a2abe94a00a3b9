/*
 * Reads and rewrites the print service's settings, which are held in two XML files under the
 * application's startup folder. LoadServiceConfig builds a fresh ServiceConfigInfo in two steps.
 * It first takes the WCF base address from the executable's .exe.config, then copies each
 * recognised child of the servicedata element from service.config, so both files must exist and
 * parse or the load throws. The Update methods each reload service.config, overwrite the text of
 * named servicedata children and save the whole file back. Every value, including flags and
 * intervals, is handled as a raw string.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

namespace LanlaRia.PrintService.Core
{
    public class ServiceConfig
    {
        #region 构造函数
        static ServiceConfig()
        {
        }
        #endregion

        #region 公有方法

        #region 获取配置信息
        /// <summary>
        /// Always returns true; failures in either reader surface as exceptions rather than a false
        /// result. The WCF read runs first, so a bad .exe.config stops the load before
        /// service.config is opened.
        /// </summary>
        public static bool LoadServiceConfig(out ServiceConfigInfo configInfo)
        {
            configInfo = new ServiceConfigInfo();
            GetWcfConfig(ref configInfo);
            GetServiceConfig(ref configInfo);
            return true;
        }
        private static void GetWcfConfig(ref ServiceConfigInfo configInfo)
        {
            // Guards direct callers; LoadServiceConfig has already allocated the object, so this
            // branch does not fire on that path.
            if (configInfo == null) { configInfo = new ServiceConfigInfo(); }

            string strService = System.Windows.Forms.Application.StartupPath + "\\金鼎餐饮通打印服务程序.exe.config";
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            doc.XmlResolver = null;
            doc.Load(strService);

            string xPath = string.Empty;
            XmlNode subNode = null;
            XmlNodeList nodeList = null;
            // Each // step matches at any depth, so SelectSingleNode returns the first
            // baseAddresses element in document order, whatever service it belongs to.
            xPath = "//configuration//system.serviceModel//services//service//host//baseAddresses";
            subNode = doc.SelectSingleNode(xPath);
            if (subNode != null)
            {
                nodeList = subNode.ChildNodes;
                // Only the first child counts: with an add element first, ServiceAddress is set;
                // if a comment or another element comes first, ServiceAddress stays null.
                if (nodeList.Count > 0)
                {
                    string addNodeName = nodeList[0].Name;
                    if (addNodeName == "add")
                    {
                        // GetNamedItem returns null when the add element lacks a baseAddress
                        // attribute, and reading Value then throws NullReferenceException.
                        configInfo.ServiceAddress = nodeList[0].Attributes.GetNamedItem("baseAddress").Value;
                    }
                }
            }
        }
        private static void GetServiceConfig(ref ServiceConfigInfo configInfo)
        {
            if (configInfo == null) { configInfo = new ServiceConfigInfo(); }

            string strServiceConfig = System.Windows.Forms.Application.StartupPath + "\\service.config";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strServiceConfig);

            string xPath = string.Empty;
            XmlNode subNode = null;
            XmlNodeList nodeList = null;
            xPath = "//servicedata";
            subNode = doc.SelectSingleNode(xPath);
            // Unlike the WCF read, a missing servicedata element or one without child nodes is
            // treated as an error.
            if (subNode == null) { throw new Exception("未能读取到//servicedata节点！"); }

            nodeList = subNode.ChildNodes;
            if (nodeList.Count <= 0) { throw new Exception("servicedata节点下无配置信息！"); }

            string nodeName, nodeValue;
            foreach (XmlNode dataNode in nodeList)
            {
                // Lower-casing makes element names case-insensitive, so SHOP_CODE and shop_code
                // both fill ShopCode; values are trimmed, unknown names are ignored, and if a name
                // repeats the last occurrence wins.
                nodeName = dataNode.Name.ToLower();
                nodeValue = dataNode.InnerText.Trim();
                if (nodeName == "shop_code") { configInfo.ShopCode = nodeValue; }
                else if (nodeName == "dbconnectionstring") { configInfo.DBConnectionString = nodeValue; }
                else if (nodeName == "manage_password") { configInfo.ManagePassword = nodeValue; }

                else if (nodeName == "auto_print_managed_tablerange") { configInfo.AutoPrintManagedTableRange = nodeValue; }
                else if (nodeName == "auto_print_managed_tables") { configInfo.AutoPrintManagedTables = nodeValue; }
                else if (nodeName == "charge_bill_printer") { configInfo.ChargeBillPrinter = nodeValue; }
                else if (nodeName == "consume_bill_printer") { configInfo.ConsumeBillPrinter = nodeValue; }
                else if (nodeName == "order_peicai_printer") { configInfo.OrderPeicaiPrinter = nodeValue; }
                else if (nodeName == "order_peicai_printer2") { configInfo.OrderPeicaiPrinter2 = nodeValue; }
                else if (nodeName == "order_remindmsg_printer") { configInfo.OrderRemindMsgPrinter = nodeValue; }

                else if (nodeName == "auto_print_newbills") { configInfo.AutoPrintNewBills = nodeValue; }
                else if (nodeName == "auto_print_orderchanges") { configInfo.AutoPrintOrderChanges = nodeValue; }
                else if (nodeName == "auto_print_remindmsgs") { configInfo.AutoPrintRemindMsgs = nodeValue; }
                else if (nodeName == "auto_print_check_timespan") { configInfo.AutoPrintCheckTimespan = nodeValue; }
            }
        }
        #endregion

        #region 更新打印机配置
        /// <summary>
        /// Writes all eleven printer and auto-print values in one load-modify-save pass; each must
        /// already exist as a child of a root servicedata element.
        /// </summary>
        public static void UpdatePrintConfig(string auto_print_managed_tablerange
, string auto_print_managed_tables
, string charge_bill_printer
, string consume_bill_printer
, string order_peicai_printer
, string order_peicai_printer2
, string order_remindmsg_printer
, string auto_print_newbills
, string auto_print_orderchanges
, string auto_print_remindmsgs
, string auto_print_check_timespan)
        {
            string strServiceConfig = System.Windows.Forms.Application.StartupPath + "\\service.config";

            // Clearing attributes such as read-only lets Save overwrite the file.
            File.SetAttributes(strServiceConfig, FileAttributes.Normal);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strServiceConfig);

            XmlNode subNode = null;

            // The absolute path requires servicedata to be the document root, unlike the
            // //servicedata search used when reading; a missing element makes SelectSingleNode
            // return null and the next assignment throws before anything is saved.
            subNode = doc.SelectSingleNode("/servicedata/auto_print_managed_tablerange");
            subNode.InnerText = auto_print_managed_tablerange;

            subNode = doc.SelectSingleNode("/servicedata/auto_print_managed_tables");
            subNode.InnerText = auto_print_managed_tables;

            subNode = doc.SelectSingleNode("/servicedata/charge_bill_printer");
            subNode.InnerText = charge_bill_printer;

            subNode = doc.SelectSingleNode("/servicedata/consume_bill_printer");
            subNode.InnerText = consume_bill_printer;

            subNode = doc.SelectSingleNode("/servicedata/order_peicai_printer");
            subNode.InnerText = order_peicai_printer;

            subNode = doc.SelectSingleNode("/servicedata/order_peicai_printer2");
            subNode.InnerText = order_peicai_printer2;

            subNode = doc.SelectSingleNode("/servicedata/order_remindmsg_printer");
            subNode.InnerText = order_remindmsg_printer;

            subNode = doc.SelectSingleNode("/servicedata/auto_print_newbills");
            subNode.InnerText = auto_print_newbills;

            subNode = doc.SelectSingleNode("/servicedata/auto_print_orderchanges");
            subNode.InnerText = auto_print_orderchanges;

            subNode = doc.SelectSingleNode("/servicedata/auto_print_remindmsgs");
            subNode.InnerText = auto_print_remindmsgs;

            subNode = doc.SelectSingleNode("/servicedata/auto_print_check_timespan");
            subNode.InnerText = auto_print_check_timespan;

            // Save rewrites the entire file from the in-memory document, so settings not touched
            // here are written back with their loaded values.
            doc.Save(strServiceConfig);
        }
        #endregion

        #region 更新数据库连接配置
        /// <summary>
        /// Follows the same load, set and save sequence as UpdatePrintConfig, for the single
        /// dbconnectionstring element, which must already exist.
        /// </summary>
        public static void UpdateDBConnectionString(string dbConnectionString)
        {
            string strServiceConfig = System.Windows.Forms.Application.StartupPath + "\\service.config";

            File.SetAttributes(strServiceConfig, FileAttributes.Normal);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strServiceConfig);

            XmlNode subNode = null;

            subNode = doc.SelectSingleNode("/servicedata/dbconnectionstring");
            subNode.InnerText = dbConnectionString;

            doc.Save(strServiceConfig);
        }
        #endregion

        #region 更新管理员密码
        /// <summary>
        /// 更新管理员密码
        /// </summary>
        /// <param name="newManagePassword">新管理员密码</param>
        public static void UpdateManagePassword(string newManagePassword)
        {
            string strServiceConfig = System.Windows.Forms.Application.StartupPath + "\\service.config";

            // As in the other updaters, attributes are reset first so a read-only file can be
            // saved.
            File.SetAttributes(strServiceConfig, FileAttributes.Normal);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(strServiceConfig);

            XmlNode subNode = null;

            subNode = doc.SelectSingleNode("/servicedata/manage_password");
            // The new password is stored as plain element text, exactly as passed in.
            subNode.InnerText = newManagePassword;

            doc.Save(strServiceConfig);
        }
        #endregion

        #endregion

    }

    /// <summary>
    /// Plain field container filled by ServiceConfig.LoadServiceConfig; fields whose source element
    /// is absent stay null.
    /// </summary>
    public class ServiceConfigInfo
    {
        #region 公有变量
        public string ShopCode;
        public string DBConnectionString;
        /// <summary>
        /// The only field taken from the .exe.config base address rather than from service.config.
        /// </summary>
        public string ServiceAddress;
        public string ManagePassword;
        public string AutoPrintManagedTableRange;
        public string AutoPrintManagedTables;
        public string ChargeBillPrinter;
        public string ConsumeBillPrinter;
        public string OrderPeicaiPrinter;
        public string OrderPeicaiPrinter2;
        public string OrderRemindMsgPrinter;

        /// <summary>
        /// These flags and the check interval are kept as the trimmed text from service.config;
        /// interpreting them is left to callers.
        /// </summary>
        public string AutoPrintNewBills;
        public string AutoPrintOrderChanges;
        public string AutoPrintRemindMsgs;
        public string AutoPrintCheckTimespan;
        #endregion
    }
}
