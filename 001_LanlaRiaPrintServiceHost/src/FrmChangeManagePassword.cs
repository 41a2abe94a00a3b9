/*
 * Lets an operator replace the manage password kept in service.config. The OK handler checks in a
 * fixed order: the new password is not empty, the confirmation matches it, and the old password is
 * correct. It writes only when all three pass, so a rejected attempt leaves the stored value
 * untouched. Passwords are compared and stored in the DES-encrypted form that SecurityHelper
 * produces, not as typed text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanlaRia.PrintService.Core;
using VA.Utils;

namespace LanlaRia.PrintService.Host
{
    /// <summary>
    /// 修改管理密码: checks the old password and saves the new one to service.config.
    /// </summary>
    public class FrmChangeManagePassword : Form
    {
        private TextBox txtOldPassword = new TextBox();
        private TextBox txtNewPassword = new TextBox();
        private TextBox txtNewPassword2 = new TextBox();
        private Button btnOK = new Button();

        public FrmChangeManagePassword()
        {
            this.Text = "修改管理密码";
            this.ClientSize = new Size(320, 150);
            AddRow("原密码：", txtOldPassword, 10);
            AddRow("新密码：", txtNewPassword, 42);
            AddRow("确认新密码：", txtNewPassword2, 74);
            btnOK.SetBounds(230, 110, 80, 28);
            btnOK.Text = "确定";
            btnOK.Click += new EventHandler(btnOK_Click);
            this.AcceptButton = btnOK;
            this.Controls.Add(btnOK);
        }

        /// <summary>
        /// Places the caption label at x 10, 3 px lower than the box so the texts line up, and the
        /// masked text box at x 100. The three rows sit 32 px apart, at 10, 42 and 74.
        /// </summary>
        private void AddRow(string caption, TextBox textBox, int top)
        {
            Label label = new Label();
            label.SetBounds(10, top + 3, 90, 20);
            label.Text = caption;
            textBox.SetBounds(100, top, 210, 24);
            textBox.PasswordChar = '*';
            this.Controls.Add(label);
            this.Controls.Add(textBox);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both new entries are trimmed before they are compared, so surrounding spaces are
            // dropped and never become part of the password.
            string newPassword = txtNewPassword.Text.Trim();
            if (string.IsNullOrEmpty(newPassword))
            {
                MessageBox.Show("新密码不能为空！");
                return;
            }
            if (newPassword != txtNewPassword2.Text.Trim())
            {
                MessageBox.Show("两次输入的新密码不一致！");
                return;
            }
            ServiceConfigInfo scInfo = null;
            ServiceConfig.LoadServiceConfig(out scInfo);
            // The stored password is kept encrypted, so the typed old password is encrypted the
            // same way and the two encrypted strings are compared.
            if (SecurityHelper.Encrypt(txtOldPassword.Text.Trim(), CryptProvider.DES) != scInfo.ManagePassword)
            {
                MessageBox.Show("原密码错误！");
                return;
            }
            try
            {
                ServiceConfig.UpdateManagePassword(SecurityHelper.Encrypt(newPassword, CryptProvider.DES));
                MessageBox.Show("修改成功！");
                // Setting DialogResult closes a modally shown form with OK. If saving throws, the
                // message is shown and the form stays open for another try.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show("修改失败：" + ex.Message);
            }
        }
    }
}
