/*
 * Lets the user pick one of the printers installed on this machine, which are listed once when the
 * form is built. Clicking OK or double-clicking the list runs the same handler. That handler
 * raises CallBackSetValueHandler with the chosen name and then closes the form. The caller gets
 * the name only through that event, not through DialogResult.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace LanlaRia.PrintService.Host
{
    /// <summary>
    /// 选择打印机: lists the installed printers; the chosen name is handed back through
    /// CallBackSetValueHandler.
    /// </summary>
    public class Frm_SelectPrint : Form
    {
        public delegate void CallBackSetValue(string printName);

        public event CallBackSetValue CallBackSetValueHandler;

        private ListBox lbPrinters = new ListBox();
        private Button btnOK = new Button();

        public Frm_SelectPrint()
        {
            this.Text = "选择打印机";
            this.ClientSize = new Size(320, 260);
            this.StartPosition = FormStartPosition.CenterParent;
            lbPrinters.SetBounds(10, 10, 300, 200);
            btnOK.SetBounds(230, 220, 80, 28);
            btnOK.Text = "确定";
            btnOK.Click += new EventHandler(btnOK_Click);
            lbPrinters.DoubleClick += new EventHandler(btnOK_Click);
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                lbPrinters.Items.Add(printerName);
            }
            this.Controls.Add(lbPrinters);
            this.Controls.Add(btnOK);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without a selection nothing is raised and the form stays open.
            if (lbPrinters.SelectedItem == null)
            {
                MessageBox.Show("请选择打印机！");
                return;
            }
            // With no subscriber the form simply closes and the choice goes nowhere.
            if (CallBackSetValueHandler != null)
            {
                CallBackSetValueHandler(lbPrinters.SelectedItem.ToString());
            }
            this.Close();
        }
    }
}
