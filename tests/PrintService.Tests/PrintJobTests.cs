/*
 * Each test gets a freshly shown FrmMain, so its Load has already started the host, and a database
 * reset before and after. Tests seed rows with Db, start a print job through the WCF endpoint,
 * directly on MainService, or through the auto-print timer handler, then look for the report
 * stub's output text through Db.Printed. Settings and manage tabs are driven through Ui, which
 * reaches the form's controls and fields by name. Ui.WhenModal registers the answer to a dialog
 * before the Raise or click that opens it, nesting once more for the message box the dialog itself
 * shows.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;
using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Host;
using LanlaRia.PrintService.ServiceContract;
using LanlaRia.PrintService.WcfService;
using VA.Utils;
using Xunit;

namespace PrintService.Tests
{
    /// <summary>Each job of the print service once, from the host's start, on rows made here.</summary>
    public class PrintJobTests : IDisposable
    {
        private readonly FrmMain frm;

        /// <summary>
        /// xUnit builds a new instance for every test, so each one runs with its own reset database
        /// and newly started form. The reset comes first so that Load already sees the clean data.
        /// </summary>
        public PrintJobTests()
        {
            Db.Reset();
            frm = new FrmMain();
            frm.Show();   // starts minimized: Load runs, then the window goes to the tray
        }

        /// <summary>
        /// The host is closed before the form goes, so the next test's host can open the same
        /// configured address. The null check covers a start that never created a host.
        /// </summary>
        public void Dispose()
        {
            ServiceHost host = Ui.Get<ServiceHost>(frm, "host");
            if (host != null) { host.Close(); }
            frm.Dispose();
            Db.Reset();
        }

        [Fact]
        public void P1_StartOpensThePrintServiceAndSitsInTheTray()
        {
            Assert.Equal(CommunicationState.Opened, Ui.Get<ServiceHost>(frm, "host").State);
            Assert.Equal("打印服务正在运行", Ui.Get<Label>(frm, "lblServiceState").Text);
            Assert.True(Ui.Get<Timer>(frm, "timerAutoPrint").Enabled);
            // 10000 ms is the configured auto-print interval of "10" seconds times 1000. P7 sets
            // 30 and then expects 30000.
            Assert.Equal(10000, Ui.Get<Timer>(frm, "timerAutoPrint").Interval);
            Assert.Equal(300000, Ui.Get<Timer>(frm, "timerCheckService").Interval);
            Assert.False(frm.Visible);
            // Start registers the program under the machine's Run key, so it starts with Windows.
            Assert.EndsWith("金鼎餐饮通打印服务程序.exe", (string)Microsoft.Win32.Registry.LocalMachine
                .OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").GetValue("BrideDor_PrintServer_Host"));
        }

        [Fact]
        public void P2_WalletTopUpSlipPrintsOnRequestThroughTheServiceEndpoint()
        {
            string bizNo = Db.WalletCharge();

            // This goes through the real HTTP endpoint at the configured address. Job "1" takes
            // the wallet charge's business number.
            ChannelFactory<IService> factory = new ChannelFactory<IService>(new BasicHttpBinding(), Context.ServiceConfigInfo.ServiceAddress);
            factory.Endpoint.Binding.SendTimeout = TimeSpan.FromSeconds(20);
            factory.CreateChannel().Print("1", bizNo);
            factory.Close();

            // Assert.Single requires exactly one printed file matching both texts. The printer
            // comes from the charge-bill setting that HostStartTests expects.
            string slip = Assert.Single(Db.Printed("Report: WalletCharge_Bill", "充值单号：" + bizNo));
            Assert.Contains("Printer: ChargeBillPrinter", slip);
            Assert.Contains("Parameter pCompanyName: 示例餐厅", slip);
            Assert.Contains("MemoBox mbMemberName: 张三", slip);
            Assert.Contains("MemoBox mbChargeAmount: 120.00", slip);
            Assert.Contains("MemoBox mbAccountBalance: 320.00", slip);
        }

        [Fact]
        public void P3_CheckoutBillPrintsTheBillItsDishesAndPayments()
        {
            string tableNo = Db.Table(), bizNo = Db.NewNo("B");
            int chargeId = Db.Charge(tableNo, bizNo);

            // Job "2" takes the charge's numeric id, not its business number; the bill is then
            // found by that number.
            new MainService().Print("2", chargeId.ToString());

            string bill = Assert.Single(Db.Printed("Report: MemberConsume_ChargeBill", bizNo));
            Assert.Contains("Printer: ConsumeBillPrinter", bill);
            Assert.Contains("MemoBox mbTableNo: " + tableNo, bill);
            // The change is cash paid minus the bill: 60.00 − 56.00 = 4.00.
            Assert.Contains("MemoBox mbTotalAmount: 56.00", bill);
            Assert.Contains("MemoBox CashPayment: 60.00", bill);
            Assert.Contains("MemoBox mbChangeAmount: 4.00", bill);
            Assert.Contains("Item_Name=宫保鸡丁", bill);
            Assert.DoesNotContain("会员价", bill);
        }

        [Fact]
        public void P4_DishSlipsPrintForEachOrderOfTheList()
        {
            string no1 = Db.Order("A1"), no2 = Db.Order("A2");

            // Job "10" takes a comma-separated list of order numbers. Each order is expected to
            // get its own slip and a print count of exactly 1.
            new MainService().Print("10", no1 + "," + no2);

            foreach (string orderNo in new[] { no1, no2 })
            {
                string slip = Assert.Single(Db.Printed("Report: Order_Peicai", "MemoBox mbOrderNo: " + orderNo));
                Assert.Contains("Printer: KitchenPrinter", slip);
                Assert.Contains("Item_Name=宫保鸡丁", slip);
                Assert.Equal(1, Db.PrintCount(orderNo));
            }
        }

        [Fact]
        public void P5_TakeawaySlipAndTakeawayDishStatisticsPrint()
        {
            string orderNo = Db.Order("", orderType: "3");

            new MainService().Print("20", orderNo);
            new MainService().Print("21", orderNo);

            // The newline after the report name keeps this match from also taking the
            // WM_Order_Peicai_Stat file, whose name begins the same way.
            Assert.Contains("Item_Name=宫保鸡丁", Assert.Single(Db.Printed("Report: WM_Order_Peicai" + Environment.NewLine, "MemoBox mbOrderNo: " + orderNo)));
            Assert.Contains("Item_Name=宫保鸡丁", Assert.Single(Db.Printed("Report: WM_Order_Peicai_Stat", "MemoBox mbOrderNo: " + orderNo)));
        }

        [Fact]
        public void P6_AutoPrintPrintsNewCheckedOrdersChangesAndReminders()
        {
            string orderNo = Db.Order("A3");
            Db.Change(orderNo, "A3");
            Db.Remind(orderNo, "A3");

            // Calling the tick handler directly runs one auto-print pass without waiting for the
            // timer. That single pass must print the new order, its change and its reminder.
            Ui.Raise(frm, "timerAutoPrint_Tick");

            Assert.Single(Db.Printed("Report: Order_Peicai", "MemoBox mbOrderNo: " + orderNo));
            Assert.Contains("Change_Desc=加菜", Assert.Single(Db.Printed("Report: Order_Changes", "MemoBox mbOrderNo: " + orderNo)));
            Assert.Contains("MemoBox mbUsedTimespan: 1小时35分钟", Assert.Single(Db.Printed("Report: Order_Remind", "S" + orderNo)));
        }

        [Fact]
        public void P7_PrintSettingsAreSavedBehindTheManagePassword()
        {
            Ui.OpenFromTray(frm);
            string tableNo = Db.Table();
            Ui.Get<TabControl>(frm, "tabControl1").SelectedIndex = 2;   // the settings tab lists the tables
            CheckedListBox tables = Ui.Get<CheckedListBox>(frm, "ckbControledTables");
            Ui.Get<RadioButton>(frm, "rbCertainTables").Checked = true;
            tables.SetItemChecked(tables.Items.IndexOf(tableNo), true);
            Ui.Get<TextBox>(frm, "txtChargeBillPrinter").Text = "FrontDeskPrinter";
            // Registered before the click that opens the printer picker. A printer is added to the
            // list by hand because the machine has none installed.
            Ui.WhenModal(picker =>
            {
                ListBox printers = Ui.Get<ListBox>(picker, "lbPrinters");
                printers.Items.Add("KitchenPrinter2");   // this machine has no printers installed
                printers.SelectedItem = "KitchenPrinter2";
                Ui.Get<Button>(picker, "btnOK").PerformClick();
            });
            Ui.Raise(frm, "btnSelectPrinter3_2_Click");
            Ui.Get<NumericUpDown>(frm, "nudAutoPrintCheckTimespan").Value = 30;

            // Saving asks for the manage password, 888888, the same one P8 logs in with. The inner
            // WhenModal closes the success box that OK raises.
            Ui.WhenModal(dialog =>
            {
                Ui.Get<TextBox>(dialog, "txtPassword").Text = "888888";
                Ui.WhenModal(box => box.Close());   // 保存成功
                Ui.Get<Button>(dialog, "btnOK").PerformClick();
            });
            Ui.Raise(frm, "btnSaveConfig_Click");

            // Context and the timer interval (30 s → 30000 ms) change at once. Reloading the file
            // shows range "2" for the certain-tables choice, the one checked table, and both
            // printers.
            Assert.Equal("FrontDeskPrinter", Context.ServiceConfigInfo.ChargeBillPrinter);
            Assert.Equal(30000, Ui.Get<Timer>(frm, "timerAutoPrint").Interval);
            ServiceConfigInfo saved;
            ServiceConfig.LoadServiceConfig(out saved);
            Assert.Equal("2", saved.AutoPrintManagedTableRange);
            Assert.Equal(tableNo, saved.AutoPrintManagedTables);
            Assert.Equal("FrontDeskPrinter", saved.ChargeBillPrinter);
            Assert.Equal("KitchenPrinter2", saved.OrderPeicaiPrinter2);
        }

        [Fact]
        public void P8_ManageTabLogsInSavesTheConnectionAndChangesThePassword()
        {
            Ui.OpenFromTray(frm);
            // Tab 3 is the manage tab, and it stays behind the login panel until the password is
            // accepted.
            Ui.Get<TabControl>(frm, "tabControl1").SelectedIndex = 3;
            Assert.True(Ui.Get<Panel>(frm, "pnlLoginBox").Visible);
            Ui.Get<TextBox>(frm, "txtManagePassword").Text = "888888";
            Ui.Raise(frm, "btnLogin_Click");
            Assert.False(Ui.Get<Panel>(frm, "pnlLoginBox").Visible);
            Assert.Equal(Context.ConnectionString, Ui.Get<TextBox>(frm, "txtDBConnectionString").Text);

            string connString = Context.ConnectionString + ";Connect Timeout=15";
            Ui.Get<TextBox>(frm, "txtDBConnectionString").Text = connString;
            Ui.WhenModal(box => box.Close());   // 保存成功
            Ui.Raise(frm, "btnSaveSystemConfig_Click");
            ServiceConfigInfo saved;
            ServiceConfig.LoadServiceConfig(out saved);
            // The connection string is saved DES-encrypted and also takes effect in Context
            // without a restart.
            Assert.Equal(connString, SecurityHelper.Decrypt(saved.DBConnectionString, CryptProvider.DES));
            Assert.Equal(connString, Context.ConnectionString);

            Ui.WhenModal(dialog =>
            {
                Ui.Get<TextBox>(dialog, "txtOldPassword").Text = "888888";
                Ui.Get<TextBox>(dialog, "txtNewPassword").Text = "123456";
                Ui.Get<TextBox>(dialog, "txtNewPassword2").Text = "123456";
                Ui.WhenModal(box => box.Close());   // 修改成功
                Ui.Get<Button>(dialog, "btnOK").PerformClick();
            });
            Ui.Raise(frm, "btnChangeManagePassword_Click");

            // Logging out and back in with 123456 shows that the password change was saved.
            Ui.Raise(frm, "btnLogout_Click");
            Ui.Get<TextBox>(frm, "txtManagePassword").Text = "123456";
            Ui.Raise(frm, "btnLogin_Click");
            Assert.False(Ui.Get<Panel>(frm, "pnlLoginBox").Visible);
        }

        [Fact]
        public void P9_LogTabShowsThePrintLog()
        {
            string orderNo = Db.NewNo("O");
            // The order number is never inserted, so the job finds no order and writes the
            // not-found message to the log that tab 1 displays.
            new MainService().Print("10", orderNo);

            Ui.OpenFromTray(frm);
            Ui.Get<TabControl>(frm, "tabControl1").SelectedIndex = 1;

            Assert.Contains("单号为 " + orderNo + " 的订单不存在！", Ui.Get<RichTextBox>(frm, "rtbLogContent").Text);
        }
    }
}
