/*
 * Hosts the print service in a tray-resident window: on load it reads the stored configuration
 * into the shared Context, decrypts the database connection string, probes the database and, if it
 * answers, opens a WCF ServiceHost and enables the auto-print timer. A five-minute check timer
 * repeats the probe, closing the host and stopping auto-print when the database fails and
 * reopening both when it recovers. Each auto-print tick queries unprinted new orders, order
 * changes and reminders for the configured shop and hands each row that passes the table filter to
 * a print form. The remaining handlers edit printer names, the table scope, the auto-print flags
 * and interval, and a password-protected connection string, writing them both to persistent config
 * and to Context so later ticks use them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ServiceModel;
using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Main.ClassLib.Business.Basic;
using LanlaRia.PrintService.Main.ClassLib.Business.MainBiz;
using LanlaRia.PrintService.Main.Biz;
using System.Globalization;
using VA.Utils;

namespace LanlaRia.PrintService.Host
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Null until the first OpenWcfService call; after that it keeps the last host created,
        /// even one whose Open failed, and its State decides whether a later open is skipped.
        /// </summary>
        private ServiceHost host = null;

        public FrmMain()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the designer-created controls already exist when
            // InitControls changes them.
            InitForm();
        }

        private void InitForm()
        {
            InitVariables();
            InitControls();
        }

        private void InitVariables()
        {
        }

        /// <summary>
        /// The window is created minimized with the stopped-status image; FrmMain_SizeChanged hides
        /// a minimized window, so the form normally lives in the tray until the icon is clicked.
        /// </summary>
        private void InitControls()
        {
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.notifyIcon1.Visible = true;
            this.WindowState = FormWindowState.Minimized;
            this.pbServiceState.Image = Properties.Resources.Status_Stoped;
        }

        /// <summary>
        /// Startup sequence: config must load first because every later step reads
        /// Context.ServiceConfigInfo; any early return leaves both timers disabled and the WCF host
        /// unopened.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            lblServiceState.Text = "打印服务未开启";

            //加载配置项
            LanlaRia.PrintService.Core.ServiceConfigInfo scInfo = null;
            try
            {
                // LoadServiceConfig reporting false is turned into an exception so that both
                // failure paths share one log-and-message branch.
                if (!ServiceConfig.LoadServiceConfig(out scInfo))
                {
                    throw new Exception("加载服务配置信息失败！");
                }
                Context.ServiceConfigInfo = scInfo;
            }
            catch (Exception ex)
            {
                Log.WriteSystemLog("读取服务配置信息失败！" + ex.Message);
                System.Windows.Forms.MessageBox.Show("读取服务配置信息失败！" + ex.Message);
                return;
            }

            txtChargeBillPrinter.Text = Context.ServiceConfigInfo.ChargeBillPrinter;
            txtConsumeBillPrinter.Text = Context.ServiceConfigInfo.ConsumeBillPrinter;
            txtOrderPeicaiPrinter.Text = Context.ServiceConfigInfo.OrderPeicaiPrinter;
            txtOrderPeicaiPrinter2.Text = Context.ServiceConfigInfo.OrderPeicaiPrinter2;
            txtRemindMsgPrinter.Text = Context.ServiceConfigInfo.OrderRemindMsgPrinter;
            // Config flags are strings; only exactly "1" counts as on, so "0", empty, null or
            // "true" all leave the box unchecked.
            ckbAutoPrintNewBills.Checked = (Context.ServiceConfigInfo.AutoPrintNewBills == "1") ? true : false;
            ckbAutoPrintOrderChanges.Checked = (Context.ServiceConfigInfo.AutoPrintOrderChanges == "1") ? true : false;
            ckbAutoPrintRemindMsgs.Checked = (Context.ServiceConfigInfo.AutoPrintRemindMsgs == "1") ? true : false;
            try
            {
                // The control accepts 10 to 10000, so a stored value such as "5" or "20000" throws
                // just like a non-numeric one and ends in the catch, which aborts the rest of
                // startup.
                nudAutoPrintCheckTimespan.Value = decimal.Parse(Context.ServiceConfigInfo.AutoPrintCheckTimespan);
            }
            catch
            {
                string mlogContent = "配置项auto_print_check_timespan值无效，当前值为：" + Context.ServiceConfigInfo.AutoPrintCheckTimespan;
                Log.WriteSystemLog(mlogContent);
                System.Windows.Forms.MessageBox.Show(mlogContent);
                return;
            }

            // The interval is stored in seconds; for example "20" becomes 20 * 1000 = 20000 ms
            // between auto-print ticks.
            this.timerAutoPrint.Interval = int.Parse(Context.ServiceConfigInfo.AutoPrintCheckTimespan) * 1000;
            // The handler is attached here and the timer kept off; only OpenWcfService, through
            // OpenAutoPrintService, switches it on once the host is running.
            this.timerAutoPrint.Tick += new EventHandler(timerAutoPrint_Tick);
            this.timerAutoPrint.Enabled = false;

            //读取连接字符串
            String connString = null;
            // The stored string is DES-encrypted; the decrypted plain text is what Context keeps
            // and what every later health check uses.
            connString = SecurityHelper.Decrypt(scInfo.DBConnectionString, CryptProvider.DES);
            Context.ConnectionString = connString;

            //如果连接字符串有效
            if (string.IsNullOrEmpty(Context.ConnectionString) == false)
            {
                //响应数据库
                bool isHealthy = false;
                // True makes a failed probe pop a message box here at startup, unlike the silent
                // periodic check.
                CheckDBConnection(connString, out isHealthy, true);

                if (isHealthy)
                {
                    //打开Wcf服务
                    OpenWcfService();
                }
            }

            //服务器端服务状态，每5分钟触发一次检查事件
            this.timerCheckService.Interval = 300000;
            // Assigning Interval first overrides the designer's 10000 ms, so the first check runs
            // 300000 ms (five minutes) after load, and it runs even when the connection string is
            // empty so the service can start later.
            this.timerCheckService.Tick += new EventHandler(timerCheckService_Tick);
            this.timerCheckService.Enabled = true;

            //设置开机启动
            SetAutoStart();
        }

        /// <summary>
        /// Minimizing hides the window from the taskbar; the tray icon stays the only way back in.
        /// </summary>
        private void FrmMain_SizeChanged(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.notifyIcon1.Visible = true;
                this.Hide();
            }
        }

        /// <summary>
        /// Show must come before resetting WindowState, otherwise the hidden window would not
        /// reappear.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Only the left button restores the window; the right button is left to the NotifyIcon,
        /// which opens its attached context menu.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    this.Show();
                    this.WindowState = FormWindowState.Normal;
                    break;

                case MouseButtons.Right:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only a user close (title bar or Alt+F4) is cancelled and turned into hiding, so the
        /// service keeps running; closes caused by Application.Exit or a Windows shutdown pass
        /// through.
        /// </summary>
        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                this.notifyIcon1.Visible = true;
                e.Cancel = true;
                this.Hide();
            }
        }

        private void notifyIcon1_ContextMenu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            // Menu items are told apart by their Tag text, lower-cased, so a Tag of "Exit" or
            // "EXIT" also reaches the exit branch; an item with no Tag would throw here.
            switch (mi.Tag.ToString().ToLower())
            {
                case "exit":
                    if (System.Windows.Forms.MessageBox.Show("确定要退出吗？",
                        "提示",
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Under Mono a tray icon still shown at exit keeps the process alive.
                        this.notifyIcon1.Visible = false;
                        // Application.Exit raises FormClosing with a reason other than
                        // UserClosing, so the handler above lets this close proceed.
                        Application.Exit();
                    }
                    break;

                default:
                    break;
            }
        }

        //设置开机启动
        private void SetAutoStart()
        {
            try
            {
                string path = System.Windows.Forms.Application.StartupPath;
                // The Run entry points at a fixed executable name in the startup folder, not at
                // the currently running file, so renaming the executable makes the entry point at
                // nothing.
                string filePath = path + "\\金鼎餐饮通打印服务程序.exe";

                Microsoft.Win32.RegistryKey aRegKey = Microsoft.Win32.Registry.LocalMachine;
                // CreateSubKey opens each level, creating it when absent; writing under
                // LocalMachine usually needs administrator rights, and a refusal only ends up in
                // the system log.
                Microsoft.Win32.RegistryKey aRunKey = aRegKey.CreateSubKey("SOFTWARE").CreateSubKey("Microsoft").CreateSubKey("Windows").CreateSubKey("CurrentVersion").CreateSubKey("Run");
                aRunKey.SetValue("BrideDor_PrintServer_Host", filePath);
                aRunKey.Close();
            }
            catch (Exception ex)
            {
                Log.WriteSystemLog("设置开机自启失败：" + ex.Message);
            }
        }

        //检测开机启动
        private void CheckAutoStart(out bool isAutoStart)
        {
            // Defaults to false so that any registry error or a missing value reports auto-start
            // as off.
            isAutoStart = false;

            try
            {
                Microsoft.Win32.RegistryKey aRegKey = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey aRunKey = aRegKey.CreateSubKey("SOFTWARE").CreateSubKey("Microsoft").CreateSubKey("Windows").CreateSubKey("CurrentVersion").CreateSubKey("Run");
                Object ovalue = aRunKey.GetValue("BrideDor_PrintServer_Host");
                // A present value counts as enabled unless it is the text "false" in any letter
                // case; the path it holds is not checked.
                if (ovalue != null && ovalue.ToString().ToLower() != "false")
                {
                    isAutoStart = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.WriteSystemLog("检测开机自启失败：" + ex.Message);
            }
        }

        //查验数据库连接
        private void CheckDBConnection(string connectionString, out bool isHealthy, bool showErrorMsg)
        {
            // Stays false on every exit path except a query that completed.
            isHealthy = false;

            //如果连接字符串无效
            if (string.IsNullOrEmpty(connectionString))
            {
                isHealthy = false;
                return;
            }

            System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection();
            cn.ConnectionString = connectionString;
            try
            {
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and runs a full select on this table, so
                // the database counts as healthy only if it is reachable and this table can be
                // read; a missing table or denied permission counts as a failure.
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter("select * from va_Shop_Dict", cn);
                da.Fill(ds);

                isHealthy = true;
            }
            catch (Exception ex)
            {
                Log.WriteSystemLog("连接数据库失败！" + ex.Message);
                // The periodic timer passes false so that a database outage is only logged, not
                // shown as a pop-up every five minutes.
                if (showErrorMsg)
                {
                    System.Windows.Forms.MessageBox.Show("连接数据库失败！" + ex.Message);
                }
            }
            finally
            {
                try
                {
                    // Close is wrapped separately so an error while closing cannot replace the
                    // result already set or escape from the finally block.
                    cn.Close();
                }
                catch
                { }
            }
        }

        #region 服务控制

        //打开Wcf服务
        private void OpenWcfService()
        {
            try
            {
                // An already opened or opening host makes the whole method a no-op, which also
                // means the auto-print timer is not touched in that case.
                if (this.host != null)
                {
                    if (this.host.State == CommunicationState.Opened
                        || this.host.State == CommunicationState.Opening)
                    {
                        return;
                    }
                }

                // Any other state (null, Closed, Faulted) gets a brand-new host, because a closed
                // or faulted ServiceHost cannot be reopened.
                this.host = new ServiceHost(typeof(LanlaRia.PrintService.WcfService.MainService));
                // A freshly constructed host is in the Created state, so this check passes and
                // Open is always attempted.
                if (this.host.State != CommunicationState.Opened
                    && this.host.State != CommunicationState.Opening)
                {
                    this.host.Open();
                    Log.WriteSystemLog("Wcf服务启动成功！");

                    this.pbServiceState.Image = Properties.Resources.Status_Running;
                    lblServiceState.Text = "打印服务正在运行";
                }

                //打开自动打印服务
                OpenAutoPrintService();
            }
            catch (Exception ex)
            {
                Log.WriteSystemLog("打开Wcf服务失败！" + ex.Message);
            }
        }

        //关闭Wcf服务
        private void CloseWcfService()
        {
            try
            {
                // Closing is skipped for a null host or one already closed or closing, but
                // auto-print is still turned off below.
                if (this.host != null && this.host.State != CommunicationState.Closed
                    && this.host.State != CommunicationState.Closing)
                {
                    // If Close throws, the catch is reached before CloseAutoPrintService, so the
                    // auto-print timer keeps its current state.
                    this.host.Close();
                    Log.WriteSystemLog("Wcf服务关闭成功！");
                    this.pbServiceState.Image = Properties.Resources.Status_Stoped;
                    lblServiceState.Text = "打印服务已停止";
                }

                //关闭自动打印服务
                CloseAutoPrintService();
            }
            catch (Exception ex)
            {
                Log.WriteSystemLog("关闭Wcf服务失败！" + ex.Message);
            }
        }

        //定时查验服务器端服务状态（每5分钟执行一次）
        void timerCheckService_Tick(object sender, EventArgs e)
        {
            // Reads the current plain connection string each time, so a string saved on the
            // management tab takes effect at the next tick.
            string connString = Context.ConnectionString;
            //响应数据库
            bool isHealthy = false;
            CheckDBConnection(connString, out isHealthy, false); //定时检查不用打扰用户

            // An empty connection string is treated as unhealthy, which closes the host and stops
            // auto-print.
            if (!isHealthy)
            {
                CloseWcfService();
            }
            else
            {
                // When the host is already open this returns at once, so a healthy tick changes
                // nothing.
                OpenWcfService();
            }
        }

        //打开自动打印服务
        private void OpenAutoPrintService()
        {
            try
            {
                // A Windows Forms timer raises Tick on the UI thread, so printing blocks the
                // window while it runs and ticks never overlap.
                this.timerAutoPrint.Enabled = true;
            }
            catch (Exception ex)
            {
                Log.WriteSystemLog("打开自动打印值守服务失败！" + ex.Message);
            }
        }

        //关闭自动打印服务
        private void CloseAutoPrintService()
        {
            try
            {
                // Disabling stops further ticks; a tick already running finishes normally.
                this.timerAutoPrint.Enabled = false;
            }
            catch (Exception ex)
            {
                Log.WriteSystemLog("关闭自动打印值守服务失败！" + ex.Message);
            }
        }

        //自动打印值守Tick事件
        private void timerAutoPrint_Tick(object sender, EventArgs e)
        {
            // Quotes are doubled because the shop code is spliced into the SQL filters below; for
            // example O'Hara becomes O''Hara.
            string curShopCode = EscapeSqlValue(Context.ServiceConfigInfo.ShopCode);  //门店代码

            string curAutoPrintManagedTableRange = Context.ServiceConfigInfo.AutoPrintManagedTableRange;   //自动打印值守监控台灵风范围，1-全部，2-指定台号
            string curAutoPrintManagedTables = Context.ServiceConfigInfo.AutoPrintManagedTables;  //当AutoPrintManagedTableRange为2时，启用该配置项，逗号分隔
            // Split is done once per tick and shared by all three sections; for example "A01,A02"
            // gives ["A01","A02"], and an empty setting gives a single empty entry that matches
            // only an empty table number.
            string[] curAutoPrintManagedTablesArray = curAutoPrintManagedTables.Split(',');

            //打印新单
            if (Context.ServiceConfigInfo.AutoPrintNewBills == "1")
            {
                try
                {
                    //读取新单
                    LanlaRia.PrintService.Main.ClassLib.Business.MainBiz.Order curOrder = new LanlaRia.PrintService.Main.ClassLib.Business.MainBiz.Order();
                    // Picks orders with business status 2, a zero print count and device type 2 or
                    // 3; a row keeps being picked on each tick while its Print_Count stays 0.
                    string curFilter1 = "Shop_Code='" + curShopCode + "' AND Order_Biz_Status='2' AND Print_Count=0 AND (Device_Type='2' OR Device_Type='3')";
                    // Ascending order number keeps printing in order of creation when several new
                    // orders arrive between ticks.
                    string curOrderby1 = "Order_No ASC";
                    DataTable dtOrder1 = curOrder.GetDataList(curFilter1, curOrderby1);
                    //循环，打印
                    if (dtOrder1 != null && dtOrder1.Rows.Count > 0)
                    {
                        foreach (DataRow drOrder1 in dtOrder1.Rows)
                        {
                            string curTableNo = drOrder1["Table_No"].ToString();
                            string curOrderNo = drOrder1["Order_No"].ToString();

                            bool canPrint = true;   //是否打印
                            // Range "2" switches to an allow-list; any other value, including
                            // empty, prints every table.
                            if (curAutoPrintManagedTableRange == "2")   //指定餐台
                            {
                                canPrint = false;
                                bool contains = ArrayContains(curAutoPrintManagedTablesArray, curTableNo);
                                if (contains)
                                {
                                    canPrint = true;
                                }
                            }

                            if (canPrint)
                            {
                                // The inner try isolates each order, so one failed print is logged
                                // and the loop continues with the next row.
                                try
                                {
                                    Frm_Order_Peicai_Print curFrm = new Frm_Order_Peicai_Print();
                                    curFrm.Print(curOrderNo);
                                }
                                catch (Exception ex)
                                {
                                    Log.WriteSystemLog("打印新单(OrderNo:" + curOrderNo + ")时发生异常：" + ex.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The outer catch covers query failures; it ends only this section, so the
                    // change and reminder sections still run.
                    Log.WriteSystemLog("打印新单时发生异常：" + ex.Message);
                }
            }

            //打印单子变化
            if (Context.ServiceConfigInfo.AutoPrintOrderChanges == "1")
            {
                try
                {
                    //读取单子变化记录
                    LanlaRia.PrintService.Main.ClassLib.Business.MainBiz.OrderChange curOrderChange = new LanlaRia.PrintService.Main.ClassLib.Business.MainBiz.OrderChange();
                    // Only today's change records are considered; the date is formatted with the
                    // invariant culture as yyyy-MM-dd so the literal does not depend on the
                    // machine's regional settings.
                    string curFilter2 = "Shop_Code='" + curShopCode + "' AND Print_Count=0 AND Change_Date>='" + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "' AND Biz_Status='2'";
                    string curOrderBy2 = "RID ASC";
                    DataTable dtOrderChanges = curOrderChange.GetDataList(curFilter2, curOrderBy2);
                    //循环，打印
                    if (dtOrderChanges != null && dtOrderChanges.Rows.Count > 0)
                    {
                        foreach (DataRow drOrderChanges in dtOrderChanges.Rows)
                        {
                            string curTableNo = drOrderChanges["Table_No"].ToString();
                            string curRID = drOrderChanges["RID"].ToString();

                            bool canPrint = true;   //是否打印
                            if (curAutoPrintManagedTableRange == "2")   //指定餐台
                            {
                                canPrint = false;
                                bool contains = ArrayContains(curAutoPrintManagedTablesArray, curTableNo);
                                if (contains)
                                {
                                    canPrint = true;
                                }
                            }

                            if (canPrint)
                            {
                                try
                                {
                                    Frm_Order_Changes_Print curFrm = new Frm_Order_Changes_Print();
                                    // Change records are printed by their RID, not by order
                                    // number.
                                    curFrm.Print(curRID);
                                }
                                catch (Exception ex)
                                {
                                    Log.WriteSystemLog("打印单子变化(RID:" + curRID + ")时发生异常：" + ex.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteSystemLog("打印单子变化时发生异常：" + ex.Message);
                }
            }

            //打印催单提醒
            if (Context.ServiceConfigInfo.AutoPrintRemindMsgs == "1")
            {
                try
                {
                    //读取催单提醒
                    LanlaRia.PrintService.Main.ClassLib.Business.MainBiz.OrderRemindMsg curRemindMsg = new LanlaRia.PrintService.Main.ClassLib.Business.MainBiz.OrderRemindMsg();
                    // Same pattern as the change records, but without a business status condition;
                    // reminders from earlier days are ignored even if never printed.
                    string curFilter3 = "Shop_Code='" + curShopCode + "' AND Print_Count=0 AND Remind_Date>='" + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
                    string curOrderBy3 = "RID ASC";
                    DataTable dtRemindMsg = curRemindMsg.GetDataList(curFilter3, curOrderBy3);
                    //循环进行打印
                    if (dtRemindMsg != null && dtRemindMsg.Rows.Count > 0)
                    {
                        foreach (DataRow drRemindMsg in dtRemindMsg.Rows)
                        {
                            string curTableNo = drRemindMsg["Table_No"].ToString();
                            string curRID = drRemindMsg["RID"].ToString();

                            bool canPrint = true;   //是否打印
                            if (curAutoPrintManagedTableRange == "2")   //指定餐台
                            {
                                canPrint = false;
                                bool contains = ArrayContains(curAutoPrintManagedTablesArray, curTableNo);
                                if (contains)
                                {
                                    canPrint = true;
                                }
                            }

                            if (canPrint)
                            {
                                try
                                {
                                    Frm_Order_Remind_Print curFrm = new Frm_Order_Remind_Print();
                                    curFrm.Print(curRID);
                                }
                                catch (Exception ex)
                                {
                                    Log.WriteSystemLog("打印催单记录(RID:" + curRID + ")时发生异常：" + ex.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteSystemLog("打印单子变化时发生异常：" + ex.Message);
                }
            }
        }

        //数组中是否包含指定元素
        private bool ArrayContains(string[] array, string element)
        {
            // Exact, case-sensitive match with no trimming; for example a configured entry " A02"
            // with a leading space never matches table "A02".
            foreach (string s in array)
            {
                if (element == s) return true;
            }
            return false;
        }

        //转义SQL字符串值中的单引号
        private static string EscapeSqlValue(string value)
        {
            // A null value stays null, and concatenating null into the filter strings inserts
            // nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region 诊断日志

        //查看日志文件
        private void btnViewLogFile_Click(object sender, EventArgs e)
        {
            try
            {
                string ProPath = System.Windows.Forms.Application.StartupPath;
                string fileFolderPath = ProPath + "\\Log\\PrintLog";
                // The folder is created first so the explorer window opens even before any print
                // log has been written.
                if (!System.IO.Directory.Exists(fileFolderPath))
                {
                    System.IO.Directory.CreateDirectory(fileFolderPath);
                }
                System.Diagnostics.Process.Start("explorer.exe", fileFolderPath);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        //加载日志
        private void LoadLog()
        {
            try
            {
                // Reloaded whenever the log tab is selected or the refresh button is pressed; the
                // text box is otherwise not updated live.
                string logContent = Log.GetCurrentPrintLogContent();
                rtbLogContent.Text = logContent;
            }
            catch (Exception ex)
            {
                MessageBox.Show("加载打印日志失败：" + ex.Message);
            }
        }

        //刷新日志
        private void btnRefreshLog_Click(object sender, EventArgs e)
        {
            LoadLog();
        }

        #endregion

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indexes follow the order tabs were added in the designer: 0 service, 1 log, 2
            // settings, 3 management.
            if (tabControl1.SelectedIndex == 1) //选中诊断日志页签
            {
                LoadLog();
            }
            else if (tabControl1.SelectedIndex == 2) //选中打印设置页签
            {
                //如果连接字符串有效
                if (!string.IsNullOrEmpty(Context.ConnectionString))
                {
                    //加载餐台
                    LoadTables();
                }
            }
        }

        //加载餐台
        private void LoadTables()
        {
            try
            {
                string curShopCode = EscapeSqlValue(Context.ServiceConfigInfo.ShopCode);
                Table curTable = new Table();
                DataTable dtTables = curTable.GetDataList("Shop_Code='" + curShopCode + "' AND Table_Status='1'", "Table_No ASC");
                // Items are cleared before the radio buttons are set so that only the freshly
                // loaded tables get checked.
                this.ckbControledTables.Items.Clear();
                string rangeConfig = Context.ServiceConfigInfo.AutoPrintManagedTableRange;
                string[] controlledTablesConfigArray = null;
                // Null, empty or "1" means all tables; every other value selects the
                // specific-tables radio, but ticks are restored below only for exactly "2".
                if (string.IsNullOrEmpty(rangeConfig) || rangeConfig == "1")
                {
                    // Setting Checked fires rbAllTables_CheckedChanged, which disables the table
                    // list.
                    rbAllTables.Checked = true;
                }
                else
                {
                    string controlledTablesConfig = Context.ServiceConfigInfo.AutoPrintManagedTables;
                    controlledTablesConfigArray = controlledTablesConfig.Split(',');
                    rbCertainTables.Checked = true;
                }
                // Index runs alongside Items.Add, so it always equals the position of the item
                // just added and SetItemChecked targets that same item.
                int index = 0;
                foreach (DataRow drTable in dtTables.Rows)
                {
                    string curTableNo = drTable["Table_No"].ToString();
                    this.ckbControledTables.Items.Add(curTableNo);
                    if (rangeConfig == "2")
                    {
                        foreach (string s in controlledTablesConfigArray)
                        {
                            // Same exact, case-sensitive comparison the auto-print tick uses, so
                            // what is shown ticked matches what will be printed.
                            if (curTableNo == s)
                            {
                                this.ckbControledTables.SetItemChecked(index, true);
                                break;
                            }
                        }
                    }
                    index++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("加载餐台失败：" + ex.Message);
            }
        }

        /// <summary>
        /// Each radio handler only reacts to becoming checked; the pair together keeps the list
        /// enabled exactly when specific tables are chosen.
        /// </summary>
        private void rbAllTables_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAllTables.Checked)
            {
                ckbControledTables.Enabled = false;
            }
        }

        private void rbCertainTables_CheckedChanged(object sender, EventArgs e)
        {
            if (rbCertainTables.Checked)
            {
                ckbControledTables.Enabled = true;
            }
        }

        //保存打印配置
        private void btnSaveConfig_Click(object sender, EventArgs e)
        {
            // All values are captured before the password prompt, so what is saved is what the
            // form showed at click time.
            string autoPrintManagedTableRange = "";
            string autoPrintManagedTables = "";
            string chargeBillPrinter = txtChargeBillPrinter.Text.Trim();
            string consumeBillPrinter = txtConsumeBillPrinter.Text.Trim();
            string orderPeicaiPrinter = txtOrderPeicaiPrinter.Text.Trim();
            string orderPeicaiPrinter2 = txtOrderPeicaiPrinter2.Text.Trim();
            string remindMsgPrinter = txtRemindMsgPrinter.Text.Trim();
            string isAutoPrintNewBills = (ckbAutoPrintNewBills.Checked) ? "1" : "0";
            string isAutoPrintOrderChanges = (ckbAutoPrintOrderChanges.Checked) ? "1" : "0";
            string isAutoPrintRemindMsgs = (ckbAutoPrintRemindMsgs.Checked) ? "1" : "0";
            // The control has no decimal places, so this gives a whole number such as "20", which
            // int.Parse below can read.
            string curAutoPrintCheckTimespan = nudAutoPrintCheckTimespan.Value.ToString();
            if (rbAllTables.Checked)
            {
                autoPrintManagedTableRange = "1";
            }
            else if (rbCertainTables.Checked)
            {
                autoPrintManagedTableRange = "2";
            }
            else
            {
                MessageBox.Show("必须设置餐台管控范围！");
                return;
            }
            if (rbCertainTables.Checked)
            {
                List<string> tableNoList = new List<string>();
                for (int i = 0; i < ckbControledTables.Items.Count; i++)
                {
                    if (ckbControledTables.GetItemChecked(i))
                    {
                        string curTableNo = ckbControledTables.GetItemText(ckbControledTables.Items[i]);
                        tableNoList.Add(curTableNo);
                    }
                }
                // Ticked items are joined in list order; for example A01 and A03 ticked give
                // "A01,A03", and none ticked gives an empty string.
                autoPrintManagedTables = string.Join(",", tableNoList.ToArray());
            }
            FrmCheckPassword frm = new FrmCheckPassword();
            frm.StartPosition = FormStartPosition.CenterScreen;
            // Nothing is written unless the password dialog returns OK; cancelling leaves both the
            // stored config and Context unchanged.
            DialogResult dr = frm.ShowDialog();
            if (dr != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            try
            {
                // The persistent store is updated first; if it throws, Context is not touched, so
                // memory and file stay consistent.
                ServiceConfig.UpdatePrintConfig(autoPrintManagedTableRange, autoPrintManagedTables, chargeBillPrinter, consumeBillPrinter, orderPeicaiPrinter, orderPeicaiPrinter2, remindMsgPrinter, isAutoPrintNewBills, isAutoPrintOrderChanges, isAutoPrintRemindMsgs, curAutoPrintCheckTimespan);
                Context.ServiceConfigInfo.AutoPrintManagedTableRange = autoPrintManagedTableRange;
                Context.ServiceConfigInfo.AutoPrintManagedTables = autoPrintManagedTables;
                Context.ServiceConfigInfo.ChargeBillPrinter = chargeBillPrinter;
                Context.ServiceConfigInfo.ConsumeBillPrinter = consumeBillPrinter;
                Context.ServiceConfigInfo.OrderPeicaiPrinter = orderPeicaiPrinter;
                Context.ServiceConfigInfo.OrderPeicaiPrinter2 = orderPeicaiPrinter2;
                Context.ServiceConfigInfo.OrderRemindMsgPrinter = remindMsgPrinter;
                Context.ServiceConfigInfo.AutoPrintNewBills = isAutoPrintNewBills;
                Context.ServiceConfigInfo.AutoPrintOrderChanges = isAutoPrintOrderChanges;
                Context.ServiceConfigInfo.AutoPrintRemindMsgs = isAutoPrintRemindMsgs;
                Context.ServiceConfigInfo.AutoPrintCheckTimespan = curAutoPrintCheckTimespan;
                // Applied immediately to the timer; for example 30 becomes 30000 ms for the next
                // interval.
                this.timerAutoPrint.Interval = int.Parse(curAutoPrintCheckTimespan) * 1000;
                MessageBox.Show("保存成功，点击“确定”开始应用最新的设置！");
                // Re-runs the health check right away: a failing database closes the host and
                // stops auto-print, otherwise the host is opened if it is not already running.
                timerCheckService_Tick(sender, e);  //应用设置，重启打印值守服务
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存失败：" + ex.Message);
            }
        }

        //选择小票打印机
        private void btnSelectPrinter1_Click(object sender, EventArgs e)
        {
            // The dialog reports the chosen name through its callback, which only fills the text
            // box; nothing is saved until the save button is pressed.
            Frm_SelectPrint frm = new Frm_SelectPrint();
            frm.CallBackSetValueHandler += new Frm_SelectPrint.CallBackSetValue(SetChargeBillPrinterName);
            frm.ShowDialog();
        }

        private void SetChargeBillPrinterName(string printName)
        {
            txtChargeBillPrinter.Text = printName;
        }

        //选择消费小票打印机
        private void btnSelectPrinter2_Click(object sender, EventArgs e)
        {
            Frm_SelectPrint frm = new Frm_SelectPrint();
            frm.CallBackSetValueHandler += new Frm_SelectPrint.CallBackSetValue(SetConsumeBillPrinterName);
            frm.ShowDialog();
        }

        private void SetConsumeBillPrinterName(string printName)
        {
            txtConsumeBillPrinter.Text = printName;
        }

        //选择配菜单打印机
        private void btnSelectPrinter3_Click(object sender, EventArgs e)
        {
            Frm_SelectPrint frm = new Frm_SelectPrint();
            frm.CallBackSetValueHandler += new Frm_SelectPrint.CallBackSetValue(SetOrderPeicaiPrinterName);
            frm.ShowDialog();
        }

        private void SetOrderPeicaiPrinterName(string printName)
        {
            txtOrderPeicaiPrinter.Text = printName;
        }

        //选择配菜单打印机2
        private void btnSelectPrinter3_2_Click(object sender, EventArgs e)
        {
            Frm_SelectPrint frm = new Frm_SelectPrint();
            frm.CallBackSetValueHandler += new Frm_SelectPrint.CallBackSetValue(SetOrderPeicaiPrinterName2);
            frm.ShowDialog();
        }

        private void SetOrderPeicaiPrinterName2(string printName)
        {
            txtOrderPeicaiPrinter2.Text = printName;
        }

        //选择打印机
        private void btnSelectPrinter4_Click(object sender, EventArgs e)
        {
            Frm_SelectPrint frm = new Frm_SelectPrint();
            frm.CallBackSetValueHandler += new Frm_SelectPrint.CallBackSetValue(SetRemindMsgPrinterName);
            frm.ShowDialog();
        }

        private void SetRemindMsgPrinterName(string printName)
        {
            txtRemindMsgPrinter.Text = printName;
        }

        //测试数据库连接
        private void btnTestDBConnection_Click(object sender, EventArgs e)
        {
            // Tests the plain text currently in the box, which may differ from the saved string.
            string connString = txtDBConnectionString.Text.Trim();
            string errMsg = null;
            bool result = VA.Utils.SQLHelper.TestConnection(connString, out errMsg);
            if (!result)
            {
                MessageBox.Show("连接数据库失败！" + errMsg);
            }
            else
            {
                MessageBox.Show("连接成功！");
            }
        }

        //保存系统配置
        private void btnSaveSystemConfig_Click(object sender, EventArgs e)
        {
            string connString = txtDBConnectionString.Text.Trim();
            // Only the encrypted form is written to config, matching the decryption done at
            // startup.
            connString = SecurityHelper.Encrypt(connString, CryptProvider.DES);
            try
            {
                ServiceConfig.UpdateDBConnectionString(connString);
                // Context keeps the plain string; the running host is not restarted, and the
                // five-minute check uses the new value at its next tick.
                Context.ConnectionString = txtDBConnectionString.Text.Trim();
                MessageBox.Show("保存成功！");
            }
            catch (Exception ex)
            {
                MessageBox.Show("保存失败：" + ex.Message);
            }
        }

        //修改管理密码
        private void btnChangeManagePassword_Click(object sender, EventArgs e)
        {
            FrmChangeManagePassword frm = new FrmChangeManagePassword();
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.ShowDialog();
        }

        //退出登录
        private void btnLogout_Click(object sender, EventArgs e)
        {
            // The login panel fills the management panel and is drawn over the configuration
            // controls, hiding them until the next successful login.
            this.pnlLoginBox.Visible = true;
            this.txtManagePassword.Text = "";
            this.txtManagePassword.Focus();
        }

        //登录
        private void btnLogin_Click(object sender, EventArgs e)
        {
            string inputPassword = this.txtManagePassword.Text.Trim();
            if (string.IsNullOrEmpty(inputPassword))
            {
                MessageBox.Show("密码不能为空！");
                return;
            }

            LanlaRia.PrintService.Core.ServiceConfigInfo scInfo = null;
            // The config is reloaded on each attempt so that a password changed through the
            // change-password dialog is checked against its latest value.
            if (!LanlaRia.PrintService.Core.ServiceConfig.LoadServiceConfig(out scInfo))
            {
                MessageBox.Show("读取密码失败！");
                return;
            }

            // The input is encrypted and compared with the stored ciphertext, so the stored
            // password is never decrypted here.
            if (SecurityHelper.Encrypt(inputPassword, CryptProvider.DES) != scInfo.ManagePassword)
            {
                MessageBox.Show("密码错误！");
                return;
            }

            this.pnlLoginBox.Visible = false;
            // After login the box shows the decrypted connection string held in Context.
            this.txtDBConnectionString.Text = Context.ConnectionString;
        }

        private void txtManagePassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the password box behaves like the confirm button.
                btnLogin_Click(sender, e);
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link data is assigned on each click because the designer defines only the label
            // text; the address is then opened through the shell with the default handler.
            linkLabel1.Links[0].LinkData = "http://www.vendor.example";
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }
    }
}
