namespace TELTATRO.LingoMachineTranslationKit
{
    partial class MTOptionsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mOK = new System.Windows.Forms.Button();
            this.mCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGoogleKey = new System.Windows.Forms.TextBox();
            this.txtMicrosoftClientID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtMicrosoftClientSecret = new System.Windows.Forms.TextBox();
            this.txtTranslatedUsername = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtTranslatedKey = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtBeGlobalPassword = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtBeGlobalUsername = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbMT_Concordance = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbTouchPoint = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtAccountID = new System.Windows.Forms.TextBox();
            this.btnLoadTouch = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlMyMemory = new System.Windows.Forms.Panel();
            this.pnlBeGlobal = new System.Windows.Forms.Panel();
            this.pnlMicrosoft = new System.Windows.Forms.Panel();
            this.pnlGoogle = new System.Windows.Forms.Panel();
            this.cbProvider = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlMyMemory.SuspendLayout();
            this.pnlBeGlobal.SuspendLayout();
            this.pnlMicrosoft.SuspendLayout();
            this.pnlGoogle.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOK
            // 
            this.mOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOK.Location = new System.Drawing.Point(305, 215);
            this.mOK.Name = "mOK";
            this.mOK.Size = new System.Drawing.Size(75, 23);
            this.mOK.TabIndex = 5;
            this.mOK.Text = "OK";
            // 
            // mCancel
            // 
            this.mCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancel.Location = new System.Drawing.Point(386, 215);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(75, 23);
            this.mCancel.TabIndex = 6;
            this.mCancel.Text = "Cancel";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(178, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Select Machine Translation Provider";
            // 
            // txtGoogleKey
            // 
            this.txtGoogleKey.Location = new System.Drawing.Point(74, 3);
            this.txtGoogleKey.Name = "txtGoogleKey";
            this.txtGoogleKey.Size = new System.Drawing.Size(339, 20);
            this.txtGoogleKey.TabIndex = 8;
            // 
            // txtMicrosoftClientID
            // 
            this.txtMicrosoftClientID.Location = new System.Drawing.Point(74, 4);
            this.txtMicrosoftClientID.Name = "txtMicrosoftClientID";
            this.txtMicrosoftClientID.Size = new System.Drawing.Size(339, 20);
            this.txtMicrosoftClientID.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Client ID:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Client secret:";
            // 
            // txtMicrosoftClientSecret
            // 
            this.txtMicrosoftClientSecret.Location = new System.Drawing.Point(74, 30);
            this.txtMicrosoftClientSecret.Name = "txtMicrosoftClientSecret";
            this.txtMicrosoftClientSecret.Size = new System.Drawing.Size(339, 20);
            this.txtMicrosoftClientSecret.TabIndex = 12;
            // 
            // txtTranslatedUsername
            // 
            this.txtTranslatedUsername.Location = new System.Drawing.Point(74, 6);
            this.txtTranslatedUsername.Name = "txtTranslatedUsername";
            this.txtTranslatedUsername.Size = new System.Drawing.Size(339, 20);
            this.txtTranslatedUsername.TabIndex = 15;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 10);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Username:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 36);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(28, 13);
            this.label8.TabIndex = 18;
            this.label8.Text = "Key:";
            // 
            // txtTranslatedKey
            // 
            this.txtTranslatedKey.Location = new System.Drawing.Point(74, 33);
            this.txtTranslatedKey.Name = "txtTranslatedKey";
            this.txtTranslatedKey.Size = new System.Drawing.Size(339, 20);
            this.txtTranslatedKey.TabIndex = 17;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 11);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(48, 13);
            this.label10.TabIndex = 23;
            this.label10.Text = "API Key:";
            // 
            // txtBeGlobalPassword
            // 
            this.txtBeGlobalPassword.Location = new System.Drawing.Point(74, 8);
            this.txtBeGlobalPassword.Name = "txtBeGlobalPassword";
            this.txtBeGlobalPassword.Size = new System.Drawing.Size(339, 20);
            this.txtBeGlobalPassword.TabIndex = 22;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 37);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(46, 13);
            this.label11.TabIndex = 21;
            this.label11.Text = "User ID:";
            // 
            // txtBeGlobalUsername
            // 
            this.txtBeGlobalUsername.Location = new System.Drawing.Point(74, 34);
            this.txtBeGlobalUsername.Name = "txtBeGlobalUsername";
            this.txtBeGlobalUsername.Size = new System.Drawing.Size(142, 20);
            this.txtBeGlobalUsername.TabIndex = 20;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(14, 163);
            this.label12.MaximumSize = new System.Drawing.Size(450, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(447, 39);
            this.label12.TabIndex = 24;
            this.label12.Text = "WARNING: These providers are third party machine translation providers and source material will be sent over the internet. Be sure to comply with legal restrictions in regards to the source text.";
            // 
            // cbMT_Concordance
            // 
            this.cbMT_Concordance.AutoSize = true;
            this.cbMT_Concordance.Location = new System.Drawing.Point(15, 219);
            this.cbMT_Concordance.Name = "cbMT_Concordance";
            this.cbMT_Concordance.Size = new System.Drawing.Size(190, 17);
            this.cbMT_Concordance.TabIndex = 25;
            this.cbMT_Concordance.Text = "Use MT in concordance searching";
            this.cbMT_Concordance.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(222, 62);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(68, 13);
            this.label14.TabIndex = 28;
            this.label14.Text = "Touch Point:";
            // 
            // cbTouchPoint
            // 
            this.cbTouchPoint.FormattingEnabled = true;
            this.cbTouchPoint.Location = new System.Drawing.Point(296, 59);
            this.cbTouchPoint.Name = "cbTouchPoint";
            this.cbTouchPoint.Size = new System.Drawing.Size(117, 21);
            this.cbTouchPoint.TabIndex = 29;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(226, 37);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(64, 13);
            this.label15.TabIndex = 31;
            this.label15.Text = "Account ID:";
            // 
            // txtAccountID
            // 
            this.txtAccountID.Location = new System.Drawing.Point(296, 34);
            this.txtAccountID.Name = "txtAccountID";
            this.txtAccountID.Size = new System.Drawing.Size(117, 20);
            this.txtAccountID.TabIndex = 30;
            // 
            // btnLoadTouch
            // 
            this.btnLoadTouch.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnLoadTouch.Location = new System.Drawing.Point(59, 57);
            this.btnLoadTouch.Name = "btnLoadTouch";
            this.btnLoadTouch.Size = new System.Drawing.Size(157, 23);
            this.btnLoadTouch.TabIndex = 32;
            this.btnLoadTouch.Text = "Load Touch Points";
            this.btnLoadTouch.Click += new System.EventHandler(this.btnLoadTouch_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(3, 6);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(48, 13);
            this.label13.TabIndex = 33;
            this.label13.Text = "API Key:";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.pnlGoogle);
            this.flowLayoutPanel1.Controls.Add(this.pnlMicrosoft);
            this.flowLayoutPanel1.Controls.Add(this.pnlMyMemory);
            this.flowLayoutPanel1.Controls.Add(this.pnlBeGlobal);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(15, 72);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(432, 88);
            this.flowLayoutPanel1.TabIndex = 34;
            // 
            // pnlMyMemory
            // 
            this.pnlMyMemory.Controls.Add(this.txtTranslatedUsername);
            this.pnlMyMemory.Controls.Add(this.label7);
            this.pnlMyMemory.Controls.Add(this.txtTranslatedKey);
            this.pnlMyMemory.Controls.Add(this.label8);
            this.pnlMyMemory.Location = new System.Drawing.Point(3, 108);
            this.pnlMyMemory.Name = "pnlMyMemory";
            this.pnlMyMemory.Size = new System.Drawing.Size(426, 58);
            this.pnlMyMemory.TabIndex = 0;
            this.pnlMyMemory.Visible = false;
            // 
            // pnlBeGlobal
            // 
            this.pnlBeGlobal.Controls.Add(this.btnLoadTouch);
            this.pnlBeGlobal.Controls.Add(this.txtBeGlobalUsername);
            this.pnlBeGlobal.Controls.Add(this.label15);
            this.pnlBeGlobal.Controls.Add(this.label11);
            this.pnlBeGlobal.Controls.Add(this.txtAccountID);
            this.pnlBeGlobal.Controls.Add(this.txtBeGlobalPassword);
            this.pnlBeGlobal.Controls.Add(this.cbTouchPoint);
            this.pnlBeGlobal.Controls.Add(this.label10);
            this.pnlBeGlobal.Controls.Add(this.label14);
            this.pnlBeGlobal.Location = new System.Drawing.Point(3, 172);
            this.pnlBeGlobal.Name = "pnlBeGlobal";
            this.pnlBeGlobal.Size = new System.Drawing.Size(426, 86);
            this.pnlBeGlobal.TabIndex = 1;
            this.pnlBeGlobal.Visible = false;
            // 
            // pnlMicrosoft
            // 
            this.pnlMicrosoft.Controls.Add(this.txtMicrosoftClientSecret);
            this.pnlMicrosoft.Controls.Add(this.txtMicrosoftClientID);
            this.pnlMicrosoft.Controls.Add(this.label4);
            this.pnlMicrosoft.Controls.Add(this.label5);
            this.pnlMicrosoft.Location = new System.Drawing.Point(3, 39);
            this.pnlMicrosoft.Name = "pnlMicrosoft";
            this.pnlMicrosoft.Size = new System.Drawing.Size(426, 63);
            this.pnlMicrosoft.TabIndex = 2;
            this.pnlMicrosoft.Visible = false;
            // 
            // pnlGoogle
            // 
            this.pnlGoogle.Controls.Add(this.txtGoogleKey);
            this.pnlGoogle.Controls.Add(this.label13);
            this.pnlGoogle.Location = new System.Drawing.Point(3, 3);
            this.pnlGoogle.Name = "pnlGoogle";
            this.pnlGoogle.Size = new System.Drawing.Size(426, 30);
            this.pnlGoogle.TabIndex = 3;
            this.pnlGoogle.Visible = false;
            // 
            // cbProvider
            // 
            this.cbProvider.FormattingEnabled = true;
            this.cbProvider.Items.AddRange(new object[] {
            "Google",
            "Microsoft",
            "MyMemory",
            "SDL BeGlobal"});
            this.cbProvider.Location = new System.Drawing.Point(15, 25);
            this.cbProvider.Name = "cbProvider";
            this.cbProvider.Size = new System.Drawing.Size(440, 21);
            this.cbProvider.TabIndex = 35;
            this.cbProvider.SelectedIndexChanged += new System.EventHandler(this.cbProvider_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(14, 56);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 36;
            this.label1.Text = "Settings";
            // 
            // MTOptionsDialog
            // 
            this.AcceptButton = this.mOK;
            this.CancelButton = this.mCancel;
            this.ClientSize = new System.Drawing.Size(473, 247);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.cbProvider);
            this.Controls.Add(this.cbMT_Concordance);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mCancel);
            this.Controls.Add(this.mOK);
            this.MaximumSize = new System.Drawing.Size(5000, 5000);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(489, 285);
            this.Name = "MTOptionsDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Machine Translation Providers";
            this.Load += new System.EventHandler(this.MTOptionsDialog_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.pnlMyMemory.ResumeLayout(false);
            this.pnlMyMemory.PerformLayout();
            this.pnlBeGlobal.ResumeLayout(false);
            this.pnlBeGlobal.PerformLayout();
            this.pnlMicrosoft.ResumeLayout(false);
            this.pnlMicrosoft.PerformLayout();
            this.pnlGoogle.ResumeLayout(false);
            this.pnlGoogle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button mOK;
        private System.Windows.Forms.Button mCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtGoogleKey;
        private System.Windows.Forms.TextBox txtMicrosoftClientID;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtMicrosoftClientSecret;
        private System.Windows.Forms.TextBox txtTranslatedUsername;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtTranslatedKey;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtBeGlobalPassword;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtBeGlobalUsername;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox cbMT_Concordance;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbTouchPoint;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtAccountID;
        private System.Windows.Forms.Button btnLoadTouch;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel pnlGoogle;
        private System.Windows.Forms.Panel pnlMicrosoft;
        private System.Windows.Forms.Panel pnlMyMemory;
        private System.Windows.Forms.Panel pnlBeGlobal;
        private System.Windows.Forms.ComboBox cbProvider;
        private System.Windows.Forms.Label label1;
    }
}
