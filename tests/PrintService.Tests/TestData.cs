using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaRia.PrintService.Core;
using VA.Utils;
using Xunit;

// The tests share Context, service.config, the WCF port and the printer's output folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrintService.Tests
{
    /// <summary>Rows in the test database, the settings the host starts with, and what the stand-in printer printed.</summary>
    static class Db
    {
        public static readonly string ServiceConfigFile = Path.Combine(Application.StartupPath, "service.config");
        private static readonly string shippedServiceConfig = Path.Combine(Application.StartupPath, "..", "..", "001_LanlaRiaPrintServiceHost", "service.config");

        /// <summary>Puts back the shipped service.config and loads it into Context, as FrmMain_Load does.</summary>
        public static void Reset()
        {
            File.Copy(shippedServiceConfig, ServiceConfigFile, true);
            ServiceConfigInfo scInfo;
            ServiceConfig.LoadServiceConfig(out scInfo);
            Context.ServiceConfigInfo = scInfo;
            Context.ConnectionString = SecurityHelper.Decrypt(scInfo.DBConnectionString, CryptProvider.DES);
        }

        /// <summary>A bill number no other test or run uses.</summary>
        public static string NewNo(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>Runs sql with the values as @p0, @p1, ...; returns the first column of the first row.</summary>
        public static object Exec(string sql, params object[] values)
        {
            using (SqlConnection cn = new SqlConnection(Context.ConnectionString))
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                for (int i = 0; i < values.Length; i++) { cmd.Parameters.AddWithValue("@p" + i, values[i]); }
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>A member's wallet top-up of 100 paid + 20 given, as the cashier pages record it.</summary>
        public static string WalletCharge()
        {
            string bizNo = NewNo("W");
            Exec("INSERT INTO va_Member_WalletCharges (CardNo, MemberID, Name, BizNo, Charge_Date, Operator_Code, Shop_Code, Shop_Name, PayType_Code, PayType_Name, Pay_Amount, Charge_Type, Donate_Amount, Charge_Amount, Account_Balance, Bill_Status)"
                + " VALUES ('C001', '1', N'张三', @p0, @p1, '0000', '001', N'总店', '2', N'现金', 100, '1', 20, 120, 320, '1')", bizNo, DateTime.Now);
            return bizNo;
        }

        /// <summary>A checkout bill at the table: two dishes for 56, the 00001 member-price line, 60 paid in cash, 4 change.</summary>
        public static int Charge(string tableNo, string bizNo)
        {
            int chargeId = Convert.ToInt32(Exec("INSERT INTO va_Charge_Master (Shop_Code, Shop_Name, BizNo, Table_No, CardNo, Operate_Date, Operator_Code, Operator_Name, Costs, Charges, Discounts, PayAmount, ZL_Amount, Bill_Status)"
                + " VALUES ('001', N'总店', @p0, @p1, '00000000', @p2, '0000', N'收银员甲', 56, 56, 0, 60, 4, '1'); SELECT SCOPE_IDENTITY()", bizNo, tableNo, DateTime.Now));
            Exec("INSERT INTO va_Charge_Items (MasterID, Item_Code, Item_Name, Unit, Price, Quantity, Costs, Charges) VALUES (@p0, '0101', N'宫保鸡丁', N'份', 28, 2, 56, 56)", chargeId);
            Exec("INSERT INTO va_Charge_Items (MasterID, Item_Code, Item_Name, Unit, Price, Quantity, Costs, Charges) VALUES (@p0, '00001', N'会员价', N'份', 0, 1, 0, 0)", chargeId);
            Exec("INSERT INTO va_Charge_Payments (MasterID, PayType_Code, PayType_Name, PayAmount) VALUES (@p0, '2', N'现金', 60)", chargeId);
            return chargeId;
        }

        /// <summary>A table in use (Table_Status 1) of the shop.</summary>
        public static string Table()
        {
            string tableNo = NewNo("T");
            Exec("INSERT INTO va_Tables (Table_No, Table_Status, Table_Biz_Status, Table_Type, Shop_Code) VALUES (@p0, '1', '1', '1', '001')", tableNo);
            return tableNo;
        }

        /// <summary>A dine-in order as the waiter pages make it, checked (Order_Biz_Status 2), with one dish.</summary>
        public static string Order(string tableNo, string bizStatus = "2", string deviceType = "2", string orderType = "1")
        {
            string orderNo = NewNo("O");
            Exec("INSERT INTO va_Orders (Order_No, Order_SequenceNo, Shop_Code, Shop_Name, Order_Type, Table_No, Customer_Quantity, Appointment_DateTime, Order_Date, Remark, Order_Status, Order_Biz_Status, Print_Count, Device_Type)"
                + " VALUES (@p0, @p1, '001', N'总店', @p2, @p3, 2, '1900-01-01', @p4, N'少辣', '1', @p5, 0, @p6)",
                orderNo, "S" + orderNo, orderType, tableNo, DateTime.Now, bizStatus, deviceType);
            Exec("INSERT INTO va_Order_Items (Order_No, Item_Code, Item_Name, Unit, Price, Quantity, Amount, Zuofa, Biz_Status, Post_Date) VALUES (@p0, '0101', N'宫保鸡丁', N'份', 28, 1, 28, N'微辣', '1', @p1)",
                orderNo, DateTime.Now);
            return orderNo;
        }

        /// <summary>A checked add-dish request (order change) on the order, made today, with one dish.</summary>
        public static int Change(string orderNo, string tableNo)
        {
            int rid = Convert.ToInt32(Exec("INSERT INTO va_Order_Changes (Order_No, Order_SequenceNo, Table_No, Shop_Code, Shop_Name, Change_Date, Print_Count, Biz_Status) VALUES (@p0, @p1, @p2, '001', N'总店', @p3, 0, '2'); SELECT SCOPE_IDENTITY()",
                orderNo, "S" + orderNo, tableNo, DateTime.Now));
            Exec("INSERT INTO va_OrderChange_Items (MasterID, Order_No, Change_Desc, Item_Code, Item_Name, Unit, Quantity) VALUES (@p0, @p1, N'加菜', '0102', N'鱼香肉丝', N'份', 1)", rid, orderNo);
            return rid;
        }

        /// <summary>A waiter's remind message on the order, now, 95 minutes after the order.</summary>
        public static int Remind(string orderNo, string tableNo)
        {
            return Convert.ToInt32(Exec("INSERT INTO va_Order_Remind_Msgs (Order_No, Order_SequenceNo, Shop_Code, Shop_Name, Table_No, Order_Date, Reminder_Code, Reminder_Name, Reminder_Type, Remind_Date, Print_Count) VALUES (@p0, @p1, '001', N'总店', @p2, @p3, '0000', N'服务员', '1', @p4, 0); SELECT SCOPE_IDENTITY()",
                orderNo, "S" + orderNo, tableNo, DateTime.Now.AddMinutes(-95), DateTime.Now));
        }

        /// <summary>Print_Count of the order (va_Orders), or of the change or remind message with that RID.</summary>
        public static int PrintCount(string orderNo)
        {
            return Convert.ToInt32(Exec("SELECT Print_Count FROM va_Orders WHERE Order_No=@p0", orderNo));
        }

        public static int PrintCount(string table, int rid)
        {
            return Convert.ToInt32(Exec("SELECT Print_Count FROM " + table + " WHERE RID=@p0", rid));
        }

        /// <summary>The text of every print of the stand-in printer that contains all of the given texts.</summary>
        public static string[] Printed(params string[] texts)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrintOutput");
            if (!Directory.Exists(folder)) { return new string[0]; }
            return Directory.GetFiles(folder).Select(File.ReadAllText).Where(t => texts.All(t.Contains)).ToArray();
        }
    }

    /// <summary>The host's window as the user works it: its private parts, its handlers, and answers to its modal dialogs.</summary>
    static class Ui
    {
        public static T Get<T>(object form, string field)
        {
            return (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Brings the window up from the tray, as a left click on the tray icon does.</summary>
        public static void OpenFromTray(Form frm)
        {
            Raise(frm, "notifyIcon1_MouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        /// <summary>Runs an event handler of the form, e.g. a button's click.</summary>
        public static void Raise(object form, string handler, EventArgs e = null)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, e ?? EventArgs.Empty });
        }

        /// <summary>Answers the next modal dialog (a MessageBox, the password prompt...) once it is up, as a user would.</summary>
        public static void WhenModal(Action<Form> answer)
        {
            Form[] openBefore = Application.OpenForms.Cast<Form>().ToArray();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !openBefore.Contains(f));
                if (modal == null) { return; }
                timer.Dispose();
                answer(modal);
            };
            timer.Start();
        }
    }
}
