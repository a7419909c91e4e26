namespace BravaTro.RemoteClient.Interview
{
    partial class TypePickerSnapIn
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.rbNormal = new System.Windows.Forms.RadioButton();
            this.rbFree = new System.Windows.Forms.RadioButton();
            this.tPromotionCode = new System.Windows.Forms.TextBox();
            this.cbInvoice = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lPrice = new System.Windows.Forms.Label();
            this.cbContract = new System.Windows.Forms.CheckBox();
            this.lContract = new System.Windows.Forms.LinkLabel();
            this.lInvalidPromotionCode = new System.Windows.Forms.Label();
            this.bValidateCode = new BravaTro.Common.ImageButton();
            this.pSelection = new System.Windows.Forms.Panel();
            this.bBack = new BravaTro.Common.ImageButton();
            this.bNext = new BravaTro.Common.ImageButton();
            this.lPromotionType = new System.Windows.Forms.Label();
            this.pSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(30, 40, 30, 0);
            this.label1.Size = new System.Drawing.Size(700, 98);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kérem, az alábbi mezőbe írja be az aktiváló kódját, amennyiben már van ilyenje. Ha promóciós kóddal rendelkezik, azt is itt kell megadnia!";
            // 
            // rbNormal
            // 
            this.rbNormal.AutoSize = true;
            this.rbNormal.Checked = true;
            this.rbNormal.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.rbNormal.Location = new System.Drawing.Point(20, 16);
            this.rbNormal.Name = "rbNormal";
            this.rbNormal.Size = new System.Drawing.Size(306, 26);
            this.rbNormal.TabIndex = 1;
            this.rbNormal.TabStop = true;
            this.rbNormal.Text = "Normál interjú – 99 kérdés, maximum 2 óra";
            this.rbNormal.UseVisualStyleBackColor = true;
            this.rbNormal.CheckedChanged += new System.EventHandler(this.PriceSetting_Changed);
            // 
            // rbFree
            // 
            this.rbFree.AutoSize = true;
            this.rbFree.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.rbFree.Location = new System.Drawing.Point(20, 60);
            this.rbFree.Name = "rbFree";
            this.rbFree.Size = new System.Drawing.Size(345, 26);
            this.rbFree.TabIndex = 2;
            this.rbFree.TabStop = true;
            this.rbFree.Text = "Kötetlen interjú – kérdések nélkül, maximum 1 óra";
            this.rbFree.UseVisualStyleBackColor = true;
            this.rbFree.CheckedChanged += new System.EventHandler(this.PriceSetting_Changed);
            // 
            // tPromotionCode
            // 
            this.tPromotionCode.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tPromotionCode.Location = new System.Drawing.Point(31, 121);
            this.tPromotionCode.Name = "tPromotionCode";
            this.tPromotionCode.Size = new System.Drawing.Size(233, 27);
            this.tPromotionCode.TabIndex = 3;
            this.tPromotionCode.TextChanged += new System.EventHandler(this.tPromotionCode_TextChanged);
            // 
            // cbInvoice
            // 
            this.cbInvoice.AutoSize = true;
            this.cbInvoice.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.cbInvoice.Location = new System.Drawing.Point(15, 195);
            this.cbInvoice.Name = "cbInvoice";
            this.cbInvoice.Size = new System.Drawing.Size(449, 26);
            this.cbInvoice.TabIndex = 5;
            this.cbInvoice.Text = "Kérek áfás számlát (az adatokat a következő oldalon kell megadni)";
            this.cbInvoice.UseVisualStyleBackColor = true;
            this.cbInvoice.Click += new System.EventHandler(this.cbInvoice_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label3.Location = new System.Drawing.Point(16, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(196, 22);
            this.label3.TabIndex = 6;
            this.label3.Text = "A kiválasztott szolgáltatás ára:";
            // 
            // lPrice
            // 
            this.lPrice.AutoSize = true;
            this.lPrice.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lPrice.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.lPrice.Location = new System.Drawing.Point(209, 123);
            this.lPrice.Name = "lPrice";
            this.lPrice.Size = new System.Drawing.Size(65, 23);
            this.lPrice.TabIndex = 7;
            this.lPrice.Text = "1234 Ft";
            // 
            // cbContract
            // 
            this.cbContract.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.cbContract.Location = new System.Drawing.Point(15, 225);
            this.cbContract.Name = "cbContract";
            this.cbContract.Size = new System.Drawing.Size(621, 74);
            this.cbContract.TabIndex = 9;
            this.cbContract.Text = "Az Emléktrezor szolgáltatására vonatkozó szerződés feltételeit ismerem, elfogadom. A felhasználói szerződést itt tudja megtekinteni.";
            this.cbContract.UseVisualStyleBackColor = true;
            this.cbContract.Click += new System.EventHandler(this.cbContract_Click);
            // 
            // lContract
            // 
            this.lContract.BackColor = System.Drawing.Color.Transparent;
            this.lContract.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.lContract.Location = new System.Drawing.Point(180, 261);
            this.lContract.Name = "lContract";
            this.lContract.Size = new System.Drawing.Size(19, 22);
            this.lContract.TabIndex = 10;
            this.lContract.TabStop = true;
            this.lContract.Text = "itt";
            this.lContract.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lContract_LinkClicked);
            // 
            // lInvalidPromotionCode
            // 
            this.lInvalidPromotionCode.AutoSize = true;
            this.lInvalidPromotionCode.ForeColor = System.Drawing.Color.Red;
            this.lInvalidPromotionCode.Location = new System.Drawing.Point(279, 121);
            this.lInvalidPromotionCode.Name = "lInvalidPromotionCode";
            this.lInvalidPromotionCode.Size = new System.Drawing.Size(182, 22);
            this.lInvalidPromotionCode.TabIndex = 12;
            this.lInvalidPromotionCode.Text = "Érvénytelen promóciós kód";
            this.lInvalidPromotionCode.Visible = false;
            // 
            // bValidateCode
            // 
            this.bValidateCode.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bValidateCode.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.bValidateCode.ForeColor = System.Drawing.Color.FromArgb(228, 234, 221);
            this.bValidateCode.Image = new BravaTro.Common.ImageButtonType("wizard_ervenyesit.PNG");
            this.bValidateCode.IsTransparent = true;
            this.bValidateCode.Location = new System.Drawing.Point(283, 113);
            this.bValidateCode.MaximumSize = new System.Drawing.Size(146, 35);
            this.bValidateCode.MinimumSize = new System.Drawing.Size(146, 35);
            this.bValidateCode.Name = "bValidateCode";
            this.bValidateCode.Size = new System.Drawing.Size(146, 35);
            this.bValidateCode.TabIndex = 15;
            this.bValidateCode.Click += new System.EventHandler(this.bValidateCode_Click);
            // 
            // pSelection
            // 
            this.pSelection.Controls.Add(this.rbNormal);
            this.pSelection.Controls.Add(this.rbFree);
            this.pSelection.Controls.Add(this.cbInvoice);
            this.pSelection.Controls.Add(this.label3);
            this.pSelection.Controls.Add(this.lContract);
            this.pSelection.Controls.Add(this.lPrice);
            this.pSelection.Controls.Add(this.cbContract);
            this.pSelection.Location = new System.Drawing.Point(11, 172);
            this.pSelection.Name = "pSelection";
            this.pSelection.Size = new System.Drawing.Size(670, 306);
            this.pSelection.TabIndex = 16;
            // 
            // bBack
            // 
            this.bBack.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bBack.Image = new BravaTro.Common.ImageButtonType("general_vissza.PNG");
            this.bBack.IsTransparent = false;
            this.bBack.Location = new System.Drawing.Point(166, 534);
            this.bBack.MaximumSize = new System.Drawing.Size(147, 34);
            this.bBack.MinimumSize = new System.Drawing.Size(147, 34);
            this.bBack.Name = "bBack";
            this.bBack.Size = new System.Drawing.Size(147, 34);
            this.bBack.TabIndex = 18;
            this.bBack.Click += new System.EventHandler(this.bBack_Click);
            // 
            // bNext
            // 
            this.bNext.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bNext.Image = new BravaTro.Common.ImageButtonType("wizard_tovabb.PNG");
            this.bNext.IsTransparent = false;
            this.bNext.Location = new System.Drawing.Point(364, 534);
            this.bNext.MaximumSize = new System.Drawing.Size(147, 35);
            this.bNext.MinimumSize = new System.Drawing.Size(147, 35);
            this.bNext.Name = "bNext";
            this.bNext.Size = new System.Drawing.Size(147, 35);
            this.bNext.TabIndex = 17;
            this.bNext.Click += new System.EventHandler(this.bNext_Click);
            // 
            // lPromotionType
            // 
            this.lPromotionType.AutoSize = true;
            this.lPromotionType.ForeColor = System.Drawing.Color.Green;
            this.lPromotionType.Location = new System.Drawing.Point(279, 121);
            this.lPromotionType.Name = "lPromotionType";
            this.lPromotionType.Size = new System.Drawing.Size(150, 22);
            this.lPromotionType.TabIndex = 19;
            this.lPromotionType.Text = "Kedvezményes interjú";
            this.lPromotionType.Visible = false;
            // 
            // TypePickerSnapIn
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(228, 234, 221);
            this.Controls.Add(this.lPromotionType);
            this.Controls.Add(this.bBack);
            this.Controls.Add(this.bNext);
            this.Controls.Add(this.bValidateCode);
            this.Controls.Add(this.lInvalidPromotionCode);
            this.Controls.Add(this.tPromotionCode);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pSelection);
            this.Font = new System.Drawing.Font("Arial Narrow", 12.75F);
            this.Name = "TypePickerSnapIn";
            this.Size = new System.Drawing.Size(700, 598);
            this.Load += new System.EventHandler(this.TypePickerSnapIn_Load);
            this.pSelection.ResumeLayout(false);
            this.pSelection.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbNormal;
        private System.Windows.Forms.RadioButton rbFree;
        private System.Windows.Forms.TextBox tPromotionCode;
        private System.Windows.Forms.CheckBox cbInvoice;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lPrice;
        private System.Windows.Forms.CheckBox cbContract;
        private System.Windows.Forms.LinkLabel lContract;
        private System.Windows.Forms.Label lInvalidPromotionCode;
        private BravaTro.Common.ImageButton bValidateCode;
        private System.Windows.Forms.Panel pSelection;
        private BravaTro.Common.ImageButton bBack;
        private BravaTro.Common.ImageButton bNext;
        private System.Windows.Forms.Label lPromotionType;
    }
}
