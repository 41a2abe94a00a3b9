namespace LanlaRia.PrintService.Host
{
    partial class FrmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.lblServiceState = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.pbServiceState = new System.Windows.Forms.PictureBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnRefreshLog = new System.Windows.Forms.Button();
            this.btnViewLogFile = new System.Windows.Forms.Button();
            this.rtbLogContent = new System.Windows.Forms.RichTextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.label10 = new System.Windows.Forms.Label();
            this.ckbControledTables = new System.Windows.Forms.CheckedListBox();
            this.rbCertainTables = new System.Windows.Forms.RadioButton();
            this.rbAllTables = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ckbAutoPrintOrderChanges = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.ckbAutoPrintRemindMsgs = new System.Windows.Forms.CheckBox();
            this.ckbAutoPrintNewBills = new System.Windows.Forms.CheckBox();
            this.nudAutoPrintCheckTimespan = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtOrderPeicaiPrinter2 = new System.Windows.Forms.TextBox();
            this.btnSelectPrinter3_2 = new System.Windows.Forms.Button();
            this.txtChargeBillPrinter = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnSelectPrinter4 = new System.Windows.Forms.Button();
            this.txtRemindMsgPrinter = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtOrderPeicaiPrinter = new System.Windows.Forms.TextBox();
            this.txtConsumeBillPrinter = new System.Windows.Forms.TextBox();
            this.btnSelectPrinter2 = new System.Windows.Forms.Button();
            this.btnSelectPrinter3 = new System.Windows.Forms.Button();
            this.btnSelectPrinter1 = new System.Windows.Forms.Button();
            this.pnlBottomBar = new System.Windows.Forms.Panel();
            this.btnSaveConfig = new System.Windows.Forms.Button();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.pnlSystemConfig = new System.Windows.Forms.Panel();
            this.pnlLoginBox = new System.Windows.Forms.Panel();
            this.btnLogin = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtManagePassword = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnLogout = new System.Windows.Forms.Button();
            this.btnChangeManagePassword = new System.Windows.Forms.Button();
            this.btnSaveSystemConfig = new System.Windows.Forms.Button();
            this.btnTestDBConnection = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDBConnectionString = new System.Windows.Forms.TextBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_exit = new System.Windows.Forms.ToolStripMenuItem();
            this.timerCheckService = new System.Windows.Forms.Timer(this.components);
            this.timerAutoPrint = new System.Windows.Forms.Timer(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbServiceState)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoPrintCheckTimespan)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.pnlBottomBar.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.pnlSystemConfig.SuspendLayout();
            this.pnlLoginBox.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblServiceState
            // 
            this.lblServiceState.AutoSize = true;
            this.lblServiceState.BackColor = System.Drawing.Color.Transparent;
            this.lblServiceState.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblServiceState.Location = new System.Drawing.Point(310, 147);
            this.lblServiceState.Name = "lblServiceState";
            this.lblServiceState.Size = new System.Drawing.Size(112, 14);
            this.lblServiceState.TabIndex = 4;
            this.lblServiceState.Text = "打印服务未开启";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(643, 387);
            this.tabControl1.TabIndex = 6;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.LightBlue;
            this.tabPage1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPage1.BackgroundImage")));
            this.tabPage1.Controls.Add(this.pictureBox1);
            this.tabPage1.Controls.Add(this.linkLabel1);
            this.tabPage1.Controls.Add(this.pbServiceState);
            this.tabPage1.Controls.Add(this.lblServiceState);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(635, 361);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "服务";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(427, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(204, 67);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel1.LinkColor = System.Drawing.Color.White;
            this.linkLabel1.Location = new System.Drawing.Point(346, 344);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(281, 12);
            this.linkLabel1.TabIndex = 6;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "系统开发：金鼎动力（http://www.vendor.example）";
            this.linkLabel1.VisitedLinkColor = System.Drawing.Color.White;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // pbServiceState
            // 
            this.pbServiceState.BackColor = System.Drawing.Color.Transparent;
            this.pbServiceState.Image = ((System.Drawing.Image)(resources.GetObject("pbServiceState.Image")));
            this.pbServiceState.Location = new System.Drawing.Point(171, 104);
            this.pbServiceState.Name = "pbServiceState";
            this.pbServiceState.Size = new System.Drawing.Size(133, 98);
            this.pbServiceState.TabIndex = 5;
            this.pbServiceState.TabStop = false;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.LightBlue;
            this.tabPage2.Controls.Add(this.btnRefreshLog);
            this.tabPage2.Controls.Add(this.btnViewLogFile);
            this.tabPage2.Controls.Add(this.rtbLogContent);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(635, 361);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "日志";
            // 
            // btnRefreshLog
            // 
            this.btnRefreshLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefreshLog.Location = new System.Drawing.Point(426, 335);
            this.btnRefreshLog.Name = "btnRefreshLog";
            this.btnRefreshLog.Size = new System.Drawing.Size(101, 23);
            this.btnRefreshLog.TabIndex = 2;
            this.btnRefreshLog.Text = "刷新日志";
            this.btnRefreshLog.UseVisualStyleBackColor = true;
            this.btnRefreshLog.Click += new System.EventHandler(this.btnRefreshLog_Click);
            // 
            // btnViewLogFile
            // 
            this.btnViewLogFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewLogFile.Location = new System.Drawing.Point(529, 335);
            this.btnViewLogFile.Name = "btnViewLogFile";
            this.btnViewLogFile.Size = new System.Drawing.Size(101, 23);
            this.btnViewLogFile.TabIndex = 1;
            this.btnViewLogFile.Text = "查看日志文件";
            this.btnViewLogFile.UseVisualStyleBackColor = true;
            this.btnViewLogFile.Click += new System.EventHandler(this.btnViewLogFile_Click);
            // 
            // rtbLogContent
            // 
            this.rtbLogContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbLogContent.Location = new System.Drawing.Point(3, 3);
            this.rtbLogContent.Name = "rtbLogContent";
            this.rtbLogContent.Size = new System.Drawing.Size(629, 331);
            this.rtbLogContent.TabIndex = 0;
            this.rtbLogContent.Text = "";
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.LightBlue;
            this.tabPage3.Controls.Add(this.tabControl2);
            this.tabPage3.Controls.Add(this.pnlBottomBar);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(635, 361);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "设置";
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage5);
            this.tabControl2.Controls.Add(this.tabPage7);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(3, 3);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(629, 322);
            this.tabControl2.TabIndex = 7;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.label10);
            this.tabPage5.Controls.Add(this.ckbControledTables);
            this.tabPage5.Controls.Add(this.rbCertainTables);
            this.tabPage5.Controls.Add(this.rbAllTables);
            this.tabPage5.Controls.Add(this.label9);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(621, 296);
            this.tabPage5.TabIndex = 0;
            this.tabPage5.Text = "管控餐台设置";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 276);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(413, 12);
            this.label10.TabIndex = 15;
            this.label10.Text = "注：管控范围内的餐台的配菜单、催单提醒、调菜记录将由此终端进行打印。";
            // 
            // ckbControledTables
            // 
            this.ckbControledTables.CheckOnClick = true;
            this.ckbControledTables.ColumnWidth = 100;
            this.ckbControledTables.FormattingEnabled = true;
            this.ckbControledTables.Location = new System.Drawing.Point(7, 27);
            this.ckbControledTables.MultiColumn = true;
            this.ckbControledTables.Name = "ckbControledTables";
            this.ckbControledTables.Size = new System.Drawing.Size(608, 244);
            this.ckbControledTables.TabIndex = 4;
            // 
            // rbCertainTables
            // 
            this.rbCertainTables.AutoSize = true;
            this.rbCertainTables.Location = new System.Drawing.Point(170, 7);
            this.rbCertainTables.Name = "rbCertainTables";
            this.rbCertainTables.Size = new System.Drawing.Size(71, 16);
            this.rbCertainTables.TabIndex = 2;
            this.rbCertainTables.TabStop = true;
            this.rbCertainTables.Text = "指定餐台";
            this.rbCertainTables.UseVisualStyleBackColor = true;
            this.rbCertainTables.CheckedChanged += new System.EventHandler(this.rbCertainTables_CheckedChanged);
            // 
            // rbAllTables
            // 
            this.rbAllTables.AutoSize = true;
            this.rbAllTables.Location = new System.Drawing.Point(97, 7);
            this.rbAllTables.Name = "rbAllTables";
            this.rbAllTables.Size = new System.Drawing.Size(71, 16);
            this.rbAllTables.TabIndex = 1;
            this.rbAllTables.TabStop = true;
            this.rbAllTables.Text = "全部餐台";
            this.rbAllTables.UseVisualStyleBackColor = true;
            this.rbAllTables.CheckedChanged += new System.EventHandler(this.rbAllTables_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(5, 9);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 12);
            this.label9.TabIndex = 3;
            this.label9.Text = "管控餐台范围：";
            // 
            // tabPage7
            // 
            this.tabPage7.Controls.Add(this.groupBox2);
            this.tabPage7.Controls.Add(this.groupBox1);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.Size = new System.Drawing.Size(621, 296);
            this.tabPage7.TabIndex = 2;
            this.tabPage7.Text = "打印设置";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.ckbAutoPrintOrderChanges);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.ckbAutoPrintRemindMsgs);
            this.groupBox2.Controls.Add(this.ckbAutoPrintNewBills);
            this.groupBox2.Controls.Add(this.nudAutoPrintCheckTimespan);
            this.groupBox2.Location = new System.Drawing.Point(333, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(282, 284);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "其它设置";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(188, 132);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(17, 12);
            this.label8.TabIndex = 5;
            this.label8.Text = "秒";
            // 
            // ckbAutoPrintOrderChanges
            // 
            this.ckbAutoPrintOrderChanges.AutoSize = true;
            this.ckbAutoPrintOrderChanges.Location = new System.Drawing.Point(14, 67);
            this.ckbAutoPrintOrderChanges.Name = "ckbAutoPrintOrderChanges";
            this.ckbAutoPrintOrderChanges.Size = new System.Drawing.Size(144, 16);
            this.ckbAutoPrintOrderChanges.TabIndex = 1;
            this.ckbAutoPrintOrderChanges.Text = "自动打印菜单变更记录";
            this.ckbAutoPrintOrderChanges.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 132);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(113, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "自动打印检测间隔：";
            // 
            // ckbAutoPrintRemindMsgs
            // 
            this.ckbAutoPrintRemindMsgs.AutoSize = true;
            this.ckbAutoPrintRemindMsgs.Location = new System.Drawing.Point(14, 97);
            this.ckbAutoPrintRemindMsgs.Name = "ckbAutoPrintRemindMsgs";
            this.ckbAutoPrintRemindMsgs.Size = new System.Drawing.Size(120, 16);
            this.ckbAutoPrintRemindMsgs.TabIndex = 2;
            this.ckbAutoPrintRemindMsgs.Text = "自动打印催单提醒";
            this.ckbAutoPrintRemindMsgs.UseVisualStyleBackColor = true;
            // 
            // ckbAutoPrintNewBills
            // 
            this.ckbAutoPrintNewBills.AutoSize = true;
            this.ckbAutoPrintNewBills.Location = new System.Drawing.Point(14, 36);
            this.ckbAutoPrintNewBills.Name = "ckbAutoPrintNewBills";
            this.ckbAutoPrintNewBills.Size = new System.Drawing.Size(108, 16);
            this.ckbAutoPrintNewBills.TabIndex = 0;
            this.ckbAutoPrintNewBills.Text = "自动打印新菜单";
            this.ckbAutoPrintNewBills.UseVisualStyleBackColor = true;
            // 
            // nudAutoPrintCheckTimespan
            // 
            this.nudAutoPrintCheckTimespan.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudAutoPrintCheckTimespan.Location = new System.Drawing.Point(127, 128);
            this.nudAutoPrintCheckTimespan.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudAutoPrintCheckTimespan.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudAutoPrintCheckTimespan.Name = "nudAutoPrintCheckTimespan";
            this.nudAutoPrintCheckTimespan.Size = new System.Drawing.Size(55, 21);
            this.nudAutoPrintCheckTimespan.TabIndex = 3;
            this.nudAutoPrintCheckTimespan.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtOrderPeicaiPrinter2);
            this.groupBox1.Controls.Add(this.btnSelectPrinter3_2);
            this.groupBox1.Controls.Add(this.txtChargeBillPrinter);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.btnSelectPrinter4);
            this.groupBox1.Controls.Add(this.txtRemindMsgPrinter);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtOrderPeicaiPrinter);
            this.groupBox1.Controls.Add(this.txtConsumeBillPrinter);
            this.groupBox1.Controls.Add(this.btnSelectPrinter2);
            this.groupBox1.Controls.Add(this.btnSelectPrinter3);
            this.groupBox1.Controls.Add(this.btnSelectPrinter1);
            this.groupBox1.Location = new System.Drawing.Point(7, 7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(320, 284);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "打印机设置";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 168);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 12);
            this.label1.TabIndex = 16;
            this.label1.Text = "配菜单打印机2：";
            // 
            // txtOrderPeicaiPrinter2
            // 
            this.txtOrderPeicaiPrinter2.Location = new System.Drawing.Point(8, 183);
            this.txtOrderPeicaiPrinter2.Name = "txtOrderPeicaiPrinter2";
            this.txtOrderPeicaiPrinter2.Size = new System.Drawing.Size(222, 21);
            this.txtOrderPeicaiPrinter2.TabIndex = 15;
            // 
            // btnSelectPrinter3_2
            // 
            this.btnSelectPrinter3_2.Location = new System.Drawing.Point(233, 182);
            this.btnSelectPrinter3_2.Name = "btnSelectPrinter3_2";
            this.btnSelectPrinter3_2.Size = new System.Drawing.Size(75, 23);
            this.btnSelectPrinter3_2.TabIndex = 17;
            this.btnSelectPrinter3_2.Text = "浏览";
            this.btnSelectPrinter3_2.UseVisualStyleBackColor = true;
            this.btnSelectPrinter3_2.Click += new System.EventHandler(this.btnSelectPrinter3_2_Click);
            // 
            // txtChargeBillPrinter
            // 
            this.txtChargeBillPrinter.Location = new System.Drawing.Point(8, 37);
            this.txtChargeBillPrinter.Name = "txtChargeBillPrinter";
            this.txtChargeBillPrinter.Size = new System.Drawing.Size(222, 21);
            this.txtChargeBillPrinter.TabIndex = 0;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 20);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(101, 12);
            this.label11.TabIndex = 14;
            this.label11.Text = "充值小票打印机：";
            // 
            // btnSelectPrinter4
            // 
            this.btnSelectPrinter4.Location = new System.Drawing.Point(233, 233);
            this.btnSelectPrinter4.Name = "btnSelectPrinter4";
            this.btnSelectPrinter4.Size = new System.Drawing.Size(75, 23);
            this.btnSelectPrinter4.TabIndex = 11;
            this.btnSelectPrinter4.Text = "浏览";
            this.btnSelectPrinter4.UseVisualStyleBackColor = true;
            this.btnSelectPrinter4.Click += new System.EventHandler(this.btnSelectPrinter4_Click);
            // 
            // txtRemindMsgPrinter
            // 
            this.txtRemindMsgPrinter.Location = new System.Drawing.Point(8, 234);
            this.txtRemindMsgPrinter.Name = "txtRemindMsgPrinter";
            this.txtRemindMsgPrinter.Size = new System.Drawing.Size(222, 21);
            this.txtRemindMsgPrinter.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "消费小票打印机：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 120);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "配菜单打印机1：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 219);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(101, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "催单提醒打印机：";
            // 
            // txtOrderPeicaiPrinter
            // 
            this.txtOrderPeicaiPrinter.Location = new System.Drawing.Point(8, 135);
            this.txtOrderPeicaiPrinter.Name = "txtOrderPeicaiPrinter";
            this.txtOrderPeicaiPrinter.Size = new System.Drawing.Size(222, 21);
            this.txtOrderPeicaiPrinter.TabIndex = 6;
            // 
            // txtConsumeBillPrinter
            // 
            this.txtConsumeBillPrinter.Location = new System.Drawing.Point(8, 84);
            this.txtConsumeBillPrinter.Name = "txtConsumeBillPrinter";
            this.txtConsumeBillPrinter.Size = new System.Drawing.Size(222, 21);
            this.txtConsumeBillPrinter.TabIndex = 3;
            // 
            // btnSelectPrinter2
            // 
            this.btnSelectPrinter2.Location = new System.Drawing.Point(233, 83);
            this.btnSelectPrinter2.Name = "btnSelectPrinter2";
            this.btnSelectPrinter2.Size = new System.Drawing.Size(75, 23);
            this.btnSelectPrinter2.TabIndex = 5;
            this.btnSelectPrinter2.Text = "浏览";
            this.btnSelectPrinter2.UseVisualStyleBackColor = true;
            this.btnSelectPrinter2.Click += new System.EventHandler(this.btnSelectPrinter2_Click);
            // 
            // btnSelectPrinter3
            // 
            this.btnSelectPrinter3.Location = new System.Drawing.Point(233, 134);
            this.btnSelectPrinter3.Name = "btnSelectPrinter3";
            this.btnSelectPrinter3.Size = new System.Drawing.Size(75, 23);
            this.btnSelectPrinter3.TabIndex = 8;
            this.btnSelectPrinter3.Text = "浏览";
            this.btnSelectPrinter3.UseVisualStyleBackColor = true;
            this.btnSelectPrinter3.Click += new System.EventHandler(this.btnSelectPrinter3_Click);
            // 
            // btnSelectPrinter1
            // 
            this.btnSelectPrinter1.Location = new System.Drawing.Point(234, 36);
            this.btnSelectPrinter1.Name = "btnSelectPrinter1";
            this.btnSelectPrinter1.Size = new System.Drawing.Size(75, 23);
            this.btnSelectPrinter1.TabIndex = 2;
            this.btnSelectPrinter1.Text = "浏览";
            this.btnSelectPrinter1.UseVisualStyleBackColor = true;
            this.btnSelectPrinter1.Click += new System.EventHandler(this.btnSelectPrinter1_Click);
            // 
            // pnlBottomBar
            // 
            this.pnlBottomBar.Controls.Add(this.btnSaveConfig);
            this.pnlBottomBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottomBar.Location = new System.Drawing.Point(3, 325);
            this.pnlBottomBar.Name = "pnlBottomBar";
            this.pnlBottomBar.Size = new System.Drawing.Size(629, 33);
            this.pnlBottomBar.TabIndex = 8;
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.Location = new System.Drawing.Point(275, 5);
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.Size = new System.Drawing.Size(75, 23);
            this.btnSaveConfig.TabIndex = 6;
            this.btnSaveConfig.Text = "保存设置";
            this.btnSaveConfig.UseVisualStyleBackColor = true;
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            // 
            // tabPage4
            // 
            this.tabPage4.BackColor = System.Drawing.Color.LightBlue;
            this.tabPage4.Controls.Add(this.pnlSystemConfig);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(635, 361);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "管理";
            // 
            // pnlSystemConfig
            // 
            this.pnlSystemConfig.Controls.Add(this.pnlLoginBox);
            this.pnlSystemConfig.Controls.Add(this.textBox1);
            this.pnlSystemConfig.Controls.Add(this.btnLogout);
            this.pnlSystemConfig.Controls.Add(this.btnChangeManagePassword);
            this.pnlSystemConfig.Controls.Add(this.btnSaveSystemConfig);
            this.pnlSystemConfig.Controls.Add(this.btnTestDBConnection);
            this.pnlSystemConfig.Controls.Add(this.label4);
            this.pnlSystemConfig.Controls.Add(this.txtDBConnectionString);
            this.pnlSystemConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSystemConfig.Location = new System.Drawing.Point(3, 3);
            this.pnlSystemConfig.Name = "pnlSystemConfig";
            this.pnlSystemConfig.Size = new System.Drawing.Size(629, 355);
            this.pnlSystemConfig.TabIndex = 1;
            // 
            // pnlLoginBox
            // 
            this.pnlLoginBox.Controls.Add(this.btnLogin);
            this.pnlLoginBox.Controls.Add(this.label3);
            this.pnlLoginBox.Controls.Add(this.txtManagePassword);
            this.pnlLoginBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLoginBox.Location = new System.Drawing.Point(0, 0);
            this.pnlLoginBox.Name = "pnlLoginBox";
            this.pnlLoginBox.Size = new System.Drawing.Size(629, 355);
            this.pnlLoginBox.TabIndex = 0;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(258, 171);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(75, 23);
            this.btnLogin.TabIndex = 7;
            this.btnLogin.Text = "确定";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(247, 110);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "请输入管理密码：";
            // 
            // txtManagePassword
            // 
            this.txtManagePassword.Location = new System.Drawing.Point(213, 138);
            this.txtManagePassword.MaxLength = 30;
            this.txtManagePassword.Name = "txtManagePassword";
            this.txtManagePassword.PasswordChar = '*';
            this.txtManagePassword.Size = new System.Drawing.Size(165, 21);
            this.txtManagePassword.TabIndex = 1;
            this.txtManagePassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtManagePassword_KeyDown);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.Location = new System.Drawing.Point(7, 30);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(613, 21);
            this.textBox1.TabIndex = 14;
            this.textBox1.Text = "示例：server=192.168.1.10,1433;uid=sa;pwd=sa;database=BrideDorV30";
            // 
            // btnLogout
            // 
            this.btnLogout.Location = new System.Drawing.Point(516, 109);
            this.btnLogout.Name = "btnLogout";
            this.btnLogout.Size = new System.Drawing.Size(104, 23);
            this.btnLogout.TabIndex = 12;
            this.btnLogout.Text = "退出登录";
            this.btnLogout.UseVisualStyleBackColor = true;
            this.btnLogout.Click += new System.EventHandler(this.btnLogout_Click);
            // 
            // btnChangeManagePassword
            // 
            this.btnChangeManagePassword.Location = new System.Drawing.Point(516, 138);
            this.btnChangeManagePassword.Name = "btnChangeManagePassword";
            this.btnChangeManagePassword.Size = new System.Drawing.Size(104, 23);
            this.btnChangeManagePassword.TabIndex = 11;
            this.btnChangeManagePassword.Text = "修改管理密码";
            this.btnChangeManagePassword.UseVisualStyleBackColor = true;
            this.btnChangeManagePassword.Click += new System.EventHandler(this.btnChangeManagePassword_Click);
            // 
            // btnSaveSystemConfig
            // 
            this.btnSaveSystemConfig.Location = new System.Drawing.Point(84, 109);
            this.btnSaveSystemConfig.Name = "btnSaveSystemConfig";
            this.btnSaveSystemConfig.Size = new System.Drawing.Size(75, 23);
            this.btnSaveSystemConfig.TabIndex = 10;
            this.btnSaveSystemConfig.Text = "保存";
            this.btnSaveSystemConfig.UseVisualStyleBackColor = true;
            this.btnSaveSystemConfig.Click += new System.EventHandler(this.btnSaveSystemConfig_Click);
            // 
            // btnTestDBConnection
            // 
            this.btnTestDBConnection.Location = new System.Drawing.Point(6, 109);
            this.btnTestDBConnection.Name = "btnTestDBConnection";
            this.btnTestDBConnection.Size = new System.Drawing.Size(75, 23);
            this.btnTestDBConnection.TabIndex = 9;
            this.btnTestDBConnection.Text = "测试连接";
            this.btnTestDBConnection.UseVisualStyleBackColor = true;
            this.btnTestDBConnection.Click += new System.EventHandler(this.btnTestDBConnection_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(113, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "数据库连接字符串：";
            // 
            // txtDBConnectionString
            // 
            this.txtDBConnectionString.Location = new System.Drawing.Point(7, 55);
            this.txtDBConnectionString.Multiline = true;
            this.txtDBConnectionString.Name = "txtDBConnectionString";
            this.txtDBConnectionString.Size = new System.Drawing.Size(613, 47);
            this.txtDBConnectionString.TabIndex = 7;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "金鼎餐饮通-单据打印控制服务";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_exit});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 26);
            // 
            // tsmi_exit
            // 
            this.tsmi_exit.Name = "tsmi_exit";
            this.tsmi_exit.Size = new System.Drawing.Size(100, 22);
            this.tsmi_exit.Tag = "exit";
            this.tsmi_exit.Text = "退出";
            this.tsmi_exit.Click += new System.EventHandler(this.notifyIcon1_ContextMenu_Click);
            // 
            // timerCheckService
            // 
            this.timerCheckService.Interval = 10000;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 387);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "金鼎餐饮通-单据打印控制服务";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.SizeChanged += new System.EventHandler(this.FrmMain_SizeChanged);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbServiceState)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage7.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutoPrintCheckTimespan)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlBottomBar.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.pnlSystemConfig.ResumeLayout(false);
            this.pnlSystemConfig.PerformLayout();
            this.pnlLoginBox.ResumeLayout(false);
            this.pnlLoginBox.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblServiceState;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.RichTextBox rtbLogContent;
        private System.Windows.Forms.Button btnViewLogFile;
        private System.Windows.Forms.Button btnRefreshLog;
        public System.Windows.Forms.ToolStripMenuItem tsmi_exit;
        private System.Windows.Forms.Button btnSaveConfig;
        private System.Windows.Forms.PictureBox pbServiceState;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Panel pnlLoginBox;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtManagePassword;
        private System.Windows.Forms.Panel pnlSystemConfig;
        private System.Windows.Forms.Button btnTestDBConnection;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtDBConnectionString;
        private System.Windows.Forms.Button btnSaveSystemConfig;
        private System.Windows.Forms.Button btnChangeManagePassword;
        private System.Windows.Forms.Button btnLogout;
        private System.Windows.Forms.Timer timerCheckService;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Panel pnlBottomBar;
        private System.Windows.Forms.CheckBox ckbAutoPrintOrderChanges;
        private System.Windows.Forms.CheckBox ckbAutoPrintNewBills;
        private System.Windows.Forms.CheckBox ckbAutoPrintRemindMsgs;
        private System.Windows.Forms.NumericUpDown nudAutoPrintCheckTimespan;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Timer timerAutoPrint;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.TextBox txtRemindMsgPrinter;
        private System.Windows.Forms.RadioButton rbCertainTables;
        private System.Windows.Forms.RadioButton rbAllTables;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtOrderPeicaiPrinter;
        private System.Windows.Forms.TextBox txtConsumeBillPrinter;
        private System.Windows.Forms.TextBox txtChargeBillPrinter;
        private System.Windows.Forms.Button btnSelectPrinter1;
        private System.Windows.Forms.Button btnSelectPrinter4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnSelectPrinter2;
        private System.Windows.Forms.Button btnSelectPrinter3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtOrderPeicaiPrinter2;
        private System.Windows.Forms.Button btnSelectPrinter3_2;
        private System.Windows.Forms.CheckedListBox ckbControledTables;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox textBox1;
    }
}
