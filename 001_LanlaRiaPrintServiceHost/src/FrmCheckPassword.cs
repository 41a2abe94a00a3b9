/*
 * Gatekeeper dialog: the typed text is trimmed, DES-encrypted through SecurityHelper and compared
 * with the encrypted ManagePassword, which is loaded fresh from service.config on each click. A
 * match sets DialogResult to OK, which a modal caller reads as permission. A mismatch shows an
 * error and keeps the dialog open for another attempt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanlaRia.PrintService.Core;
using VA.Utils;

namespace LanlaRia.PrintService.Host
{
    /// <summary>
    /// 验证管理密码: asks for the manage password before a setting is saved; OK only when it
    /// matches the one in service.config.
    /// </summary>
    public class FrmCheckPassword : Form
    {
        private TextBox txtPassword = new TextBox();
        private Button btnOK = new Button();

        public FrmCheckPassword()
        {
            this.Text = "请输入管理密码";
            this.ClientSize = new Size(300, 80);
            txtPassword.SetBounds(10, 12, 280, 24);
            txtPassword.PasswordChar = '*';
            btnOK.SetBounds(210, 44, 80, 28);
            btnOK.Text = "确定";
            btnOK.Click += new EventHandler(btnOK_Click);
            this.AcceptButton = btnOK;
            this.Controls.Add(txtPassword);
            this.Controls.Add(btnOK);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ServiceConfigInfo scInfo = null;
            ServiceConfig.LoadServiceConfig(out scInfo);
            if (SecurityHelper.Encrypt(txtPassword.Text.Trim(), CryptProvider.DES) != scInfo.ManagePassword)
            {
                MessageBox.Show("密码错误！");
                return;
            }
            // Only this line signals success; closing the form any other way leaves a result other
            // than OK.
            this.DialogResult = DialogResult.OK;
        }
    }
}
