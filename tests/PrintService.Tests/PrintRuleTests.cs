/*
 * Drives the host's main window and its WCF service from xUnit. It checks which orders, add-dish
 * changes and remind messages the auto-print timer prints, how failed prints are logged, the
 * database health check, the tray behaviour and the manage-password gates. xUnit builds a new
 * instance for each test, so the constructor and Dispose run around every test. Handlers are
 * called by name through Ui.Raise, and the print output is read back with Db.Printed.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;
using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Host;
using LanlaRia.PrintService.WcfService;
using Xunit;

namespace PrintService.Tests
{
    /// <summary>The rules the print jobs rest on.</summary>
    public class PrintRuleTests : IDisposable
    {
        private readonly FrmMain frm;

        public PrintRuleTests()
        {
            // Reset runs before the form exists, so the window starts from the shipped
            // service.config and the connection string decrypted from it; the tests below change
            // Context freely because of this.
            Db.Reset();
            frm = new FrmMain();
            frm.Show();
        }

        public void Dispose()
        {
            // If the form opened a host, closing it frees the WCF port for the next test, since
            // tests share that port and run one at a time.
            ServiceHost host = Ui.Get<ServiceHost>(frm, "host");
            if (host != null) { host.Close(); }
            frm.Dispose();
            // Reset again, so that settings a test changed in Context or service.config do not
            // carry into the next test.
            Db.Reset();
        }

        [Fact]
        public void AutoPrintPrintsEachNewCheckedOrderChangeAndReminderOnce()
        {
            // Three orders at one table: one with the defaults (Order_Biz_Status 2, Device_Type
            // 2), one with Order_Biz_Status 1 and one with Device_Type 1; only the first may
            // print.
            string orderNo = Db.Order("B1"), notChecked = Db.Order("B1", bizStatus: "1"), fromCashier = Db.Order("B1", deviceType: "1");
            int changeId = Db.Change(orderNo, "B1"), remindId = Db.Remind(orderNo, "B1");

            // Two ticks: the second must find everything already counted and print nothing again,
            // so each Single below means exactly one print in all.
            Ui.Raise(frm, "timerAutoPrint_Tick");
            Ui.Raise(frm, "timerAutoPrint_Tick");

            Assert.Single(Db.Printed("Report: Order_Peicai", "MemoBox mbOrderNo: " + orderNo));
            Assert.Single(Db.Printed("Report: Order_Changes", "MemoBox mbOrderNo: " + orderNo));
            // The remind slip is found by the sequence number Db.Remind writes, which is "S" plus
            // the order number.
            Assert.Single(Db.Printed("Report: Order_Remind", "S" + orderNo));
            // Print_Count of the order, the change and the reminder each ends at exactly 1,
            // matching the single print despite two ticks.
            Assert.Equal(1, Db.PrintCount(orderNo));
            Assert.Equal(1, Db.PrintCount("va_Order_Changes", changeId));
            Assert.Equal(1, Db.PrintCount("va_Order_Remind_Msgs", remindId));
            Assert.Empty(Db.Printed(notChecked));
            Assert.Empty(Db.Printed(fromCashier));
        }

        [Fact]
        public void AutoPrintPrintsOnlyTheManagedTables()
        {
            string managed = Db.Order("M1"), other = Db.Order("M9");
            Db.Change(other, "M9");
            Db.Remind(other, "M9");
            // With range "2", only tables in the comma list are printed: M1's order prints, while
            // M9's order, change and reminder are neither printed nor counted.
            Context.ServiceConfigInfo.AutoPrintManagedTableRange = "2";
            Context.ServiceConfigInfo.AutoPrintManagedTables = "M1,M2";

            Ui.Raise(frm, "timerAutoPrint_Tick");

            Assert.Single(Db.Printed(managed));
            Assert.Empty(Db.Printed(other));
            Assert.Equal(0, Db.PrintCount(other));
        }

        [Fact]
        public void AutoPrintOptionsTurnedOffPrintNothing()
        {
            string orderNo = Db.Order("C1");
            Db.Change(orderNo, "C1");
            Db.Remind(orderNo, "C1");
            Context.ServiceConfigInfo.AutoPrintNewBills = "0";
            Context.ServiceConfigInfo.AutoPrintOrderChanges = "0";
            Context.ServiceConfigInfo.AutoPrintRemindMsgs = "0";

            Ui.Raise(frm, "timerAutoPrint_Tick");

            Assert.Empty(Db.Printed(orderNo));
        }

        [Fact]
        public void ASlipThatCannotPrintIsLoggedAndNotCounted()
        {
            // missing is a fresh number with no row, and emptying the slip printer name makes the
            // existing order fail as well.
            string orderNo = Db.Order("D1"), missing = Db.NewNo("O");
            Context.ServiceConfigInfo.OrderPeicaiPrinter = "";

            // Both numbers go in one comma-separated call; the log has a message for each, so a
            // missing order does not stop the next one from being tried.
            new MainService().Print("10", missing + "," + orderNo);

            Assert.Empty(Db.Printed(orderNo));
            Assert.Equal(0, Db.PrintCount(orderNo));
            string log = Log.GetCurrentPrintLogContent();
            Assert.Contains("单号为 " + missing + " 的订单不存在！", log);
            Assert.Contains("（单号：" + orderNo + "）配菜单打印失败：打印机名为空！", log);
        }

        [Fact]
        public void HealthCheckStopsTheServiceWhileTheDatabaseIsDownAndRestartsIt()
        {
            string connString = Context.ConnectionString;
            // A server address the test expects to be unreachable, with a two-second connect
            // timeout so the tick returns quickly.
            Context.ConnectionString = "server=127.0.0.1,1;uid=sa;pwd=sa;database=BrideDor;Connect Timeout=2";
            Ui.Raise(frm, "timerCheckService_Tick");
            // While the database is down, the tick closes the host, shows the stopped state and
            // turns the auto-print timer off.
            Assert.Equal(CommunicationState.Closed, Ui.Get<ServiceHost>(frm, "host").State);
            Assert.Equal("打印服务已停止", Ui.Get<Label>(frm, "lblServiceState").Text);
            Assert.False(Ui.Get<Timer>(frm, "timerAutoPrint").Enabled);

            // Putting back the real connection string lets the next tick reopen the host and
            // restart auto-print.
            Context.ConnectionString = connString;
            Ui.Raise(frm, "timerCheckService_Tick");
            Assert.Equal(CommunicationState.Opened, Ui.Get<ServiceHost>(frm, "host").State);
            Assert.Equal("打印服务正在运行", Ui.Get<Label>(frm, "lblServiceState").Text);
            Assert.True(Ui.Get<Timer>(frm, "timerAutoPrint").Enabled);
        }

        [Fact]
        public void TrayIconShowsTheWindowAndClosingSendsItBackToTheTray()
        {
            Ui.OpenFromTray(frm);
            Assert.True(frm.Visible);
            Assert.Equal(FormWindowState.Normal, frm.WindowState);

            // Close must hide the window rather than dispose it, and the service keeps running.
            frm.Close();
            Assert.False(frm.Visible);
            Assert.False(frm.IsDisposed);
            Assert.Equal(CommunicationState.Opened, Ui.Get<ServiceHost>(frm, "host").State);
        }

        [Fact]
        public void AWrongManagePasswordIsRefused()
        {
            Ui.OpenFromTray(frm);
            Ui.Get<TabControl>(frm, "tabControl1").SelectedIndex = 3;
            // WhenModal is armed before the click because the box is modal: the click does not
            // return until the box closes, and the polling timer ticks inside that box's message
            // loop.
            Ui.WhenModal(box => box.Close());   // 密码错误
            Ui.Get<TextBox>(frm, "txtManagePassword").Text = "000000";
            Ui.Raise(frm, "btnLogin_Click");
            Assert.True(Ui.Get<Panel>(frm, "pnlLoginBox").Visible);
            // After a refused login the login box stays up and no connection string is shown.
            Assert.Equal("", Ui.Get<TextBox>(frm, "txtDBConnectionString").Text);

            // Snapshot of the config file; the last assertion checks that neither the refused save
            // nor the refused password change wrote to it.
            string before = File.ReadAllText(Db.ServiceConfigFile);
            Ui.Get<RadioButton>(frm, "rbAllTables").Checked = true;
            Ui.Get<TextBox>(frm, "txtChargeBillPrinter").Text = "OtherPrinter";
            // Saving asks for the password in its own dialog; a second WhenModal inside answers
            // the error box that dialog raises, and the dialog is then closed as a user would
            // close it.
            Ui.WhenModal(dialog =>
            {
                Ui.Get<TextBox>(dialog, "txtPassword").Text = "000000";
                Ui.WhenModal(box => box.Close());   // 密码错误
                Ui.Get<Button>(dialog, "btnOK").PerformClick();
                dialog.Close();
            });
            Ui.Raise(frm, "btnSaveConfig_Click");
            // The printer still has the shipped value, so the edited radio button and printer box
            // were not applied.
            Assert.Equal("ChargeBillPrinter", Context.ServiceConfigInfo.ChargeBillPrinter);

            Ui.WhenModal(dialog =>
            {
                Ui.Get<TextBox>(dialog, "txtOldPassword").Text = "000000";
                Ui.Get<TextBox>(dialog, "txtNewPassword").Text = "123456";
                Ui.Get<TextBox>(dialog, "txtNewPassword2").Text = "123456";
                Ui.WhenModal(box => box.Close());   // 原密码错误
                Ui.Get<Button>(dialog, "btnOK").PerformClick();
                dialog.Close();
            });
            Ui.Raise(frm, "btnChangeManagePassword_Click");
            Assert.Equal(before, File.ReadAllText(Db.ServiceConfigFile));
        }
    }
}
