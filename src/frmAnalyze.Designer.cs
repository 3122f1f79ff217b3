namespace EncoreAnalytics
{
    partial class frmAnalyze
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAnalyze));
            this.lblSelectMailbox = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlSelectMailbox = new System.Windows.Forms.Panel();
            this.lvMailbox = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.lnkViewPreviousResult = new System.Windows.Forms.LinkLabel();
            this.pnlButton = new System.Windows.Forms.Panel();
            this.picEncodeSuite = new System.Windows.Forms.PictureBox();
            this.picKMS = new System.Windows.Forms.PictureBox();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.lblAnalyzeEmail = new System.Windows.Forms.Label();
            this.progressBarAnalyze = new System.Windows.Forms.ProgressBar();
            this.lblAnalyzeItemsCount = new System.Windows.Forms.Label();
            this.pnlBanner = new System.Windows.Forms.Panel();
            this.lnkBuyNow = new System.Windows.Forms.LinkLabel();
            this.lnkTellAFriend = new System.Windows.Forms.LinkLabel();
            this.picBanner = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pictureBoxAD = new System.Windows.Forms.PictureBox();
            this.webBrowserAnalyzerResult = new System.Windows.Forms.WebBrowser();
            this.lblLoading = new System.Windows.Forms.Label();
            this.lblNoAnalyzeResult = new System.Windows.Forms.Label();
            this.timerADController = new System.Windows.Forms.Timer(this.components);
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.lblStep_GenerateReports = new System.Windows.Forms.Label();
            this.lblStep_Completed = new System.Windows.Forms.Label();
            this.lblStep_AnalyzeEmails = new System.Windows.Forms.Label();
            this.lblAnalyzeStatus = new System.Windows.Forms.Label();
            this.lblStep_PrepareAnalyzing = new System.Windows.Forms.Label();
            this.lblStep_SelectMailbox = new System.Windows.Forms.Label();
            this.pnlSelectMailbox.SuspendLayout();
            this.pnlButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEncodeSuite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKMS)).BeginInit();
            this.pnlProgress.SuspendLayout();
            this.pnlBanner.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAD)).BeginInit();
            this.pnlLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSelectMailbox
            // 
            this.lblSelectMailbox.AutoSize = true;
            this.lblSelectMailbox.Location = new System.Drawing.Point(11, 12);
            this.lblSelectMailbox.Name = "lblSelectMailbox";
            this.lblSelectMailbox.Size = new System.Drawing.Size(356, 13);
            this.lblSelectMailbox.TabIndex = 0;
            this.lblSelectMailbox.Text = "To begin EncoreAnalytics, please select the folders you want to analyze.";
            // 
            // btnStart
            // 
            this.btnStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStart.Location = new System.Drawing.Point(532, 28);
            this.btnStart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 25);
            this.btnStart.TabIndex = 3;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(614, 28);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlSelectMailbox
            // 
            this.pnlSelectMailbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSelectMailbox.Controls.Add(this.lvMailbox);
            this.pnlSelectMailbox.Controls.Add(this.lnkViewPreviousResult);
            this.pnlSelectMailbox.Controls.Add(this.lblSelectMailbox);
            this.pnlSelectMailbox.Location = new System.Drawing.Point(6, 6);
            this.pnlSelectMailbox.Name = "pnlSelectMailbox";
            this.pnlSelectMailbox.Size = new System.Drawing.Size(468, 223);
            this.pnlSelectMailbox.TabIndex = 5;
            this.pnlSelectMailbox.Visible = false;
            // 
            // lvMailbox
            // 
            this.lvMailbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvMailbox.CheckBoxes = true;
            this.lvMailbox.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7});
            this.lvMailbox.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvMailbox.HideSelection = false;
            this.lvMailbox.Location = new System.Drawing.Point(14, 33);
            this.lvMailbox.MultiSelect = false;
            this.lvMailbox.Name = "lvMailbox";
            this.lvMailbox.Size = new System.Drawing.Size(430, 143);
            this.lvMailbox.TabIndex = 1;
            this.lvMailbox.UseCompatibleStateImageBehavior = false;
            this.lvMailbox.View = System.Windows.Forms.View.Details;
            this.lvMailbox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvMailbox_MouseClick);
            // 
            // columnHeader7
            // 
            this.columnHeader7.Width = 372;
            // 
            // lnkViewPreviousResult
            // 
            this.lnkViewPreviousResult.AutoSize = true;
            this.lnkViewPreviousResult.LinkColor = System.Drawing.Color.DarkGreen;
            this.lnkViewPreviousResult.Location = new System.Drawing.Point(11, 181);
            this.lnkViewPreviousResult.Name = "lnkViewPreviousResult";
            this.lnkViewPreviousResult.Size = new System.Drawing.Size(137, 13);
            this.lnkViewPreviousResult.TabIndex = 2;
            this.lnkViewPreviousResult.TabStop = true;
            this.lnkViewPreviousResult.Text = "View Prior Analysis Reports";
            this.lnkViewPreviousResult.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkViewResult_LinkClicked);
            // 
            // pnlButton
            // 
            this.pnlButton.BackColor = System.Drawing.Color.White;
            this.pnlButton.Controls.Add(this.picEncodeSuite);
            this.pnlButton.Controls.Add(this.btnStart);
            this.pnlButton.Controls.Add(this.picKMS);
            this.pnlButton.Controls.Add(this.btnBack);
            this.pnlButton.Controls.Add(this.btnExport);
            this.pnlButton.Controls.Add(this.btnCancel);
            this.pnlButton.Controls.Add(this.pnlLine);
            this.pnlButton.Controls.Add(this.pnlProgress);
            this.pnlButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButton.Enabled = false;
            this.pnlButton.Location = new System.Drawing.Point(0, 415);
            this.pnlButton.Name = "pnlButton";
            this.pnlButton.Size = new System.Drawing.Size(701, 77);
            this.pnlButton.TabIndex = 6;
            // 
            // picEncodeSuite
            // 
            this.picEncodeSuite.BackColor = System.Drawing.Color.White;
            this.picEncodeSuite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picEncodeSuite.Image = global::EncoreAnalytics.Properties.Resources.encodesuite1;
            this.picEncodeSuite.Location = new System.Drawing.Point(235, 16);
            this.picEncodeSuite.Name = "picEncodeSuite";
            this.picEncodeSuite.Size = new System.Drawing.Size(158, 43);
            this.picEncodeSuite.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picEncodeSuite.TabIndex = 13;
            this.picEncodeSuite.TabStop = false;
            this.picEncodeSuite.Click += new System.EventHandler(this.picEncodeSuite_Click);
            // 
            // picKMS
            // 
            this.picKMS.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picKMS.Image = global::EncoreAnalytics.Properties.Resources.logo_kms;
            this.picKMS.Location = new System.Drawing.Point(10, 8);
            this.picKMS.Name = "picKMS";
            this.picKMS.Size = new System.Drawing.Size(213, 61);
            this.picKMS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picKMS.TabIndex = 10;
            this.picKMS.TabStop = false;
            this.picKMS.Click += new System.EventHandler(this.picKMS_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Location = new System.Drawing.Point(440, 28);
            this.btnBack.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 25);
            this.btnBack.TabIndex = 4;
            this.btnBack.Text = "Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Visible = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExport.Location = new System.Drawing.Point(522, 28);
            this.btnExport.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(86, 25);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "Save Report";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Visible = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // pnlLine
            // 
            this.pnlLine.BackColor = System.Drawing.Color.DarkGray;
            this.pnlLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLine.Location = new System.Drawing.Point(0, 0);
            this.pnlLine.Name = "pnlLine";
            this.pnlLine.Size = new System.Drawing.Size(701, 1);
            this.pnlLine.TabIndex = 5;
            // 
            // pnlProgress
            // 
            this.pnlProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlProgress.Controls.Add(this.lblAnalyzeEmail);
            this.pnlProgress.Controls.Add(this.progressBarAnalyze);
            this.pnlProgress.Controls.Add(this.lblAnalyzeItemsCount);
            this.pnlProgress.Location = new System.Drawing.Point(0, 1);
            this.pnlProgress.Name = "pnlProgress";
            this.pnlProgress.Size = new System.Drawing.Size(608, 76);
            this.pnlProgress.TabIndex = 7;
            this.pnlProgress.Visible = false;
            // 
            // lblAnalyzeEmail
            // 
            this.lblAnalyzeEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAnalyzeEmail.Location = new System.Drawing.Point(12, 12);
            this.lblAnalyzeEmail.Name = "lblAnalyzeEmail";
            this.lblAnalyzeEmail.Size = new System.Drawing.Size(581, 13);
            this.lblAnalyzeEmail.TabIndex = 3;
            // 
            // progressBarAnalyze
            // 
            this.progressBarAnalyze.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarAnalyze.Location = new System.Drawing.Point(12, 31);
            this.progressBarAnalyze.Name = "progressBarAnalyze";
            this.progressBarAnalyze.Size = new System.Drawing.Size(581, 17);
            this.progressBarAnalyze.TabIndex = 1;
            // 
            // lblAnalyzeItemsCount
            // 
            this.lblAnalyzeItemsCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAnalyzeItemsCount.Location = new System.Drawing.Point(12, 54);
            this.lblAnalyzeItemsCount.Name = "lblAnalyzeItemsCount";
            this.lblAnalyzeItemsCount.Size = new System.Drawing.Size(353, 13);
            this.lblAnalyzeItemsCount.TabIndex = 4;
            // 
            // pnlBanner
            // 
            this.pnlBanner.Controls.Add(this.lnkBuyNow);
            this.pnlBanner.Controls.Add(this.lnkTellAFriend);
            this.pnlBanner.Controls.Add(this.picBanner);
            this.pnlBanner.Controls.Add(this.panel1);
            this.pnlBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlBanner.Location = new System.Drawing.Point(0, 0);
            this.pnlBanner.Name = "pnlBanner";
            this.pnlBanner.Size = new System.Drawing.Size(701, 67);
            this.pnlBanner.TabIndex = 8;
            // 
            // lnkBuyNow
            // 
            this.lnkBuyNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkBuyNow.AutoSize = true;
            this.lnkBuyNow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(211)))), ((int)(((byte)(215)))));
            this.lnkBuyNow.LinkColor = System.Drawing.Color.Maroon;
            this.lnkBuyNow.Location = new System.Drawing.Point(647, 27);
            this.lnkBuyNow.Name = "lnkBuyNow";
            this.lnkBuyNow.Size = new System.Drawing.Size(49, 13);
            this.lnkBuyNow.TabIndex = 9;
            this.lnkBuyNow.TabStop = true;
            this.lnkBuyNow.Text = "Buy Now";
            this.lnkBuyNow.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkBuyNow_LinkClicked);
            // 
            // lnkTellAFriend
            // 
            this.lnkTellAFriend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkTellAFriend.AutoSize = true;
            this.lnkTellAFriend.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(211)))), ((int)(((byte)(215)))));
            this.lnkTellAFriend.LinkColor = System.Drawing.Color.Maroon;
            this.lnkTellAFriend.Location = new System.Drawing.Point(631, 9);
            this.lnkTellAFriend.Name = "lnkTellAFriend";
            this.lnkTellAFriend.Size = new System.Drawing.Size(65, 13);
            this.lnkTellAFriend.TabIndex = 8;
            this.lnkTellAFriend.TabStop = true;
            this.lnkTellAFriend.Text = "Tell a Friend";
            this.lnkTellAFriend.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTellAFriend_LinkClicked);
            // 
            // picBanner
            // 
            this.picBanner.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(211)))), ((int)(((byte)(215)))));
            this.picBanner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBanner.Image = global::EncoreAnalytics.Properties.Resources.EmailAnalytics_banner;
            this.picBanner.Location = new System.Drawing.Point(0, 0);
            this.picBanner.Name = "picBanner";
            this.picBanner.Size = new System.Drawing.Size(701, 66);
            this.picBanner.TabIndex = 7;
            this.picBanner.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DarkGray;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 66);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(701, 1);
            this.panel1.TabIndex = 6;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.pictureBoxAD);
            this.pnlMain.Controls.Add(this.webBrowserAnalyzerResult);
            this.pnlMain.Controls.Add(this.lblLoading);
            this.pnlMain.Controls.Add(this.pnlSelectMailbox);
            this.pnlMain.Controls.Add(this.lblNoAnalyzeResult);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(222, 67);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(479, 348);
            this.pnlMain.TabIndex = 10;
            // 
            // pictureBoxAD
            // 
            this.pictureBoxAD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxAD.Image = global::EncoreAnalytics.Properties.Resources.ad_encodesuite;
            this.pictureBoxAD.Location = new System.Drawing.Point(22, 250);
            this.pictureBoxAD.Name = "pictureBoxAD";
            this.pictureBoxAD.Size = new System.Drawing.Size(186, 79);
            this.pictureBoxAD.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxAD.TabIndex = 35;
            this.pictureBoxAD.TabStop = false;
            this.pictureBoxAD.Visible = false;
            this.pictureBoxAD.Click += new System.EventHandler(this.pictureBoxAD_Click);
            // 
            // webBrowserAnalyzerResult
            // 
            this.webBrowserAnalyzerResult.IsWebBrowserContextMenuEnabled = false;
            this.webBrowserAnalyzerResult.Location = new System.Drawing.Point(6, 291);
            this.webBrowserAnalyzerResult.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserAnalyzerResult.Name = "webBrowserAnalyzerResult";
            this.webBrowserAnalyzerResult.Size = new System.Drawing.Size(268, 47);
            this.webBrowserAnalyzerResult.TabIndex = 34;
            this.webBrowserAnalyzerResult.Visible = false;
            this.webBrowserAnalyzerResult.WebBrowserShortcutsEnabled = false;
            this.webBrowserAnalyzerResult.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowserAnalyzerResult_DocumentCompleted);
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.White;
            this.lblLoading.Image = global::EncoreAnalytics.Properties.Resources.loading;
            this.lblLoading.Location = new System.Drawing.Point(389, 250);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(73, 73);
            this.lblLoading.TabIndex = 8;
            this.lblLoading.Text = "\r\n\r\n\r\n\r\nLoading...";
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblLoading.Visible = false;
            // 
            // lblNoAnalyzeResult
            // 
            this.lblNoAnalyzeResult.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.lblNoAnalyzeResult.Location = new System.Drawing.Point(314, 291);
            this.lblNoAnalyzeResult.Name = "lblNoAnalyzeResult";
            this.lblNoAnalyzeResult.Size = new System.Drawing.Size(74, 38);
            this.lblNoAnalyzeResult.TabIndex = 29;
            this.lblNoAnalyzeResult.Text = "No Reports Found.";
            this.lblNoAnalyzeResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoAnalyzeResult.Visible = false;
            // 
            // timerADController
            // 
            this.timerADController.Interval = 30000;
            this.timerADController.Tick += new System.EventHandler(this.timerADController_Tick);
            // 
            // pnlLeft
            // 
            this.pnlLeft.BackColor = System.Drawing.Color.White;
            this.pnlLeft.BackgroundImage = global::EncoreAnalytics.Properties.Resources.left_bg;
            this.pnlLeft.Controls.Add(this.lblStep_GenerateReports);
            this.pnlLeft.Controls.Add(this.lblStep_Completed);
            this.pnlLeft.Controls.Add(this.lblStep_AnalyzeEmails);
            this.pnlLeft.Controls.Add(this.lblAnalyzeStatus);
            this.pnlLeft.Controls.Add(this.lblStep_PrepareAnalyzing);
            this.pnlLeft.Controls.Add(this.lblStep_SelectMailbox);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 67);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(222, 348);
            this.pnlLeft.TabIndex = 9;
            // 
            // lblStep_GenerateReports
            // 
            this.lblStep_GenerateReports.AutoSize = true;
            this.lblStep_GenerateReports.BackColor = System.Drawing.Color.Transparent;
            this.lblStep_GenerateReports.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblStep_GenerateReports.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblStep_GenerateReports.Image = ((System.Drawing.Image)(resources.GetObject("lblStep_GenerateReports.Image")));
            this.lblStep_GenerateReports.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStep_GenerateReports.Location = new System.Drawing.Point(31, 114);
            this.lblStep_GenerateReports.Name = "lblStep_GenerateReports";
            this.lblStep_GenerateReports.Size = new System.Drawing.Size(117, 13);
            this.lblStep_GenerateReports.TabIndex = 9;
            this.lblStep_GenerateReports.Text = "      Generating Reports";
            // 
            // lblStep_Completed
            // 
            this.lblStep_Completed.AutoSize = true;
            this.lblStep_Completed.BackColor = System.Drawing.Color.Transparent;
            this.lblStep_Completed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblStep_Completed.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblStep_Completed.Image = ((System.Drawing.Image)(resources.GetObject("lblStep_Completed.Image")));
            this.lblStep_Completed.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStep_Completed.Location = new System.Drawing.Point(31, 139);
            this.lblStep_Completed.Name = "lblStep_Completed";
            this.lblStep_Completed.Size = new System.Drawing.Size(66, 13);
            this.lblStep_Completed.TabIndex = 8;
            this.lblStep_Completed.Text = "      Finishing";
            // 
            // lblStep_AnalyzeEmails
            // 
            this.lblStep_AnalyzeEmails.AutoSize = true;
            this.lblStep_AnalyzeEmails.BackColor = System.Drawing.Color.Transparent;
            this.lblStep_AnalyzeEmails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblStep_AnalyzeEmails.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblStep_AnalyzeEmails.Image = ((System.Drawing.Image)(resources.GetObject("lblStep_AnalyzeEmails.Image")));
            this.lblStep_AnalyzeEmails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStep_AnalyzeEmails.Location = new System.Drawing.Point(31, 89);
            this.lblStep_AnalyzeEmails.Name = "lblStep_AnalyzeEmails";
            this.lblStep_AnalyzeEmails.Size = new System.Drawing.Size(103, 13);
            this.lblStep_AnalyzeEmails.TabIndex = 7;
            this.lblStep_AnalyzeEmails.Text = "      Analyzing Emails";
            // 
            // lblAnalyzeStatus
            // 
            this.lblAnalyzeStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAnalyzeStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblAnalyzeStatus.ForeColor = System.Drawing.Color.DarkGreen;
            this.lblAnalyzeStatus.Image = ((System.Drawing.Image)(resources.GetObject("lblAnalyzeStatus.Image")));
            this.lblAnalyzeStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAnalyzeStatus.Location = new System.Drawing.Point(12, 325);
            this.lblAnalyzeStatus.Name = "lblAnalyzeStatus";
            this.lblAnalyzeStatus.Size = new System.Drawing.Size(204, 16);
            this.lblAnalyzeStatus.TabIndex = 0;
            this.lblAnalyzeStatus.Text = "      Analyzing Email...";
            this.lblAnalyzeStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblAnalyzeStatus.Visible = false;
            // 
            // lblStep_PrepareAnalyzing
            // 
            this.lblStep_PrepareAnalyzing.AutoSize = true;
            this.lblStep_PrepareAnalyzing.BackColor = System.Drawing.Color.Transparent;
            this.lblStep_PrepareAnalyzing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblStep_PrepareAnalyzing.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblStep_PrepareAnalyzing.Image = ((System.Drawing.Image)(resources.GetObject("lblStep_PrepareAnalyzing.Image")));
            this.lblStep_PrepareAnalyzing.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStep_PrepareAnalyzing.Location = new System.Drawing.Point(31, 64);
            this.lblStep_PrepareAnalyzing.Name = "lblStep_PrepareAnalyzing";
            this.lblStep_PrepareAnalyzing.Size = new System.Drawing.Size(96, 13);
            this.lblStep_PrepareAnalyzing.TabIndex = 6;
            this.lblStep_PrepareAnalyzing.Text = "      Preparing Data";
            // 
            // lblStep_SelectMailbox
            // 
            this.lblStep_SelectMailbox.AutoSize = true;
            this.lblStep_SelectMailbox.BackColor = System.Drawing.Color.Transparent;
            this.lblStep_SelectMailbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblStep_SelectMailbox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblStep_SelectMailbox.Image = ((System.Drawing.Image)(resources.GetObject("lblStep_SelectMailbox.Image")));
            this.lblStep_SelectMailbox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStep_SelectMailbox.Location = new System.Drawing.Point(31, 39);
            this.lblStep_SelectMailbox.Name = "lblStep_SelectMailbox";
            this.lblStep_SelectMailbox.Size = new System.Drawing.Size(108, 13);
            this.lblStep_SelectMailbox.TabIndex = 5;
            this.lblStep_SelectMailbox.Text = "      Selecting Mailbox";
            // 
            // frmAnalyze
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(701, 492);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlLeft);
            this.Controls.Add(this.pnlBanner);
            this.Controls.Add(this.pnlButton);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(717, 530);
            this.Name = "frmAnalyze";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EncoreAnalytics";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmAnalyze_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAnalyze_FormClosing);
            this.pnlSelectMailbox.ResumeLayout(false);
            this.pnlSelectMailbox.PerformLayout();
            this.pnlButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picEncodeSuite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKMS)).EndInit();
            this.pnlProgress.ResumeLayout(false);
            this.pnlBanner.ResumeLayout(false);
            this.pnlBanner.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).EndInit();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAD)).EndInit();
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblSelectMailbox;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlSelectMailbox;
        private System.Windows.Forms.Panel pnlButton;
        private System.Windows.Forms.Panel pnlProgress;
        private System.Windows.Forms.ProgressBar progressBarAnalyze;
        private System.Windows.Forms.Label lblAnalyzeStatus;
        private System.Windows.Forms.Label lblAnalyzeItemsCount;
        private System.Windows.Forms.Label lblAnalyzeEmail;
        private System.Windows.Forms.LinkLabel lnkViewPreviousResult;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.Panel pnlLine;
        private System.Windows.Forms.Panel pnlBanner;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblStep_Completed;
        private System.Windows.Forms.Label lblStep_AnalyzeEmails;
        private System.Windows.Forms.Label lblStep_PrepareAnalyzing;
        private System.Windows.Forms.Label lblStep_SelectMailbox;
        private System.Windows.Forms.Label lblStep_GenerateReports;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.ListView lvMailbox;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.WebBrowser webBrowserAnalyzerResult;
        private System.Windows.Forms.Label lblNoAnalyzeResult;
        private System.Windows.Forms.PictureBox picKMS;
        private System.Windows.Forms.PictureBox pictureBoxAD;
        private System.Windows.Forms.Timer timerADController;
        private System.Windows.Forms.PictureBox picEncodeSuite;
        private System.Windows.Forms.PictureBox picBanner;
        private System.Windows.Forms.LinkLabel lnkTellAFriend;
        private System.Windows.Forms.LinkLabel lnkBuyNow;
    }
}
