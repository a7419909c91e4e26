namespace BravaTro.RemoteClient.Interview
{
    partial class RegistrationSnapIn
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
            this.lEmail = new System.Windows.Forms.Label();
            this.tEmail = new System.Windows.Forms.TextBox();
            this.lInvoice = new System.Windows.Forms.Label();
            this.lPostal = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tInvoiceName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tInvoiceCountry = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tInvoiceCity = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tInvoiceStreet = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tInvoicePostalCode = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tInvoiceVat = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tPostalName = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tPostalCountry = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tPostalCity = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tPostalStreet = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tPostalPostalCode = new System.Windows.Forms.TextBox();
            this.cbSameAdress = new System.Windows.Forms.CheckBox();
            this.pPostal = new System.Windows.Forms.Panel();
            this.pInvoice = new System.Windows.Forms.Panel();
            this.bNext = new BravaTro.Common.ImageButton();
            this.bBack = new BravaTro.Common.ImageButton();
            this.pInvoice.SuspendLayout();
            this.pPostal.SuspendLayout();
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
            this.label1.Text = "Kérem, adja meg az e-mail címét! Ez kerül az interjú adatlapjára és a tanúsítványára. Ha áfás számlát kért, adja meg a számla adatait is!";
            // 
            // lEmail
            // 
            this.lEmail.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.lEmail.Location = new System.Drawing.Point(30, 110);
            this.lEmail.Name = "lEmail";
            this.lEmail.Size = new System.Drawing.Size(150, 22);
            this.lEmail.TabIndex = 1;
            this.lEmail.Text = "E-mail cím:";
            // 
            // tEmail
            // 
            this.tEmail.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tEmail.Location = new System.Drawing.Point(190, 107);
            this.tEmail.Name = "tEmail";
            this.tEmail.Size = new System.Drawing.Size(300, 27);
            this.tEmail.TabIndex = 2;
            this.tEmail.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // lInvoice
            // 
            this.lInvoice.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.lInvoice.Location = new System.Drawing.Point(15, 5);
            this.lInvoice.Name = "lInvoice";
            this.lInvoice.Size = new System.Drawing.Size(300, 22);
            this.lInvoice.TabIndex = 3;
            this.lInvoice.Text = "Számlázási cím";
            // 
            // lPostal
            // 
            this.lPostal.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.lPostal.Location = new System.Drawing.Point(330, 5);
            this.lPostal.Name = "lPostal";
            this.lPostal.Size = new System.Drawing.Size(300, 22);
            this.lPostal.TabIndex = 4;
            this.lPostal.Text = "Postázási cím";
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label2.Location = new System.Drawing.Point(15, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 22);
            this.label2.TabIndex = 5;
            this.label2.Text = "Név:";
            // 
            // tInvoiceName
            // 
            this.tInvoiceName.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tInvoiceName.Location = new System.Drawing.Point(140, 37);
            this.tInvoiceName.Name = "tInvoiceName";
            this.tInvoiceName.Size = new System.Drawing.Size(180, 27);
            this.tInvoiceName.TabIndex = 6;
            this.tInvoiceName.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label3.Location = new System.Drawing.Point(15, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(125, 22);
            this.label3.TabIndex = 7;
            this.label3.Text = "Ország:";
            // 
            // tInvoiceCountry
            // 
            this.tInvoiceCountry.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tInvoiceCountry.Location = new System.Drawing.Point(140, 72);
            this.tInvoiceCountry.Name = "tInvoiceCountry";
            this.tInvoiceCountry.Size = new System.Drawing.Size(180, 27);
            this.tInvoiceCountry.TabIndex = 8;
            this.tInvoiceCountry.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label4
            // 
            this.label4.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label4.Location = new System.Drawing.Point(15, 110);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(125, 22);
            this.label4.TabIndex = 9;
            this.label4.Text = "Város:";
            // 
            // tInvoiceCity
            // 
            this.tInvoiceCity.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tInvoiceCity.Location = new System.Drawing.Point(140, 107);
            this.tInvoiceCity.Name = "tInvoiceCity";
            this.tInvoiceCity.Size = new System.Drawing.Size(180, 27);
            this.tInvoiceCity.TabIndex = 10;
            this.tInvoiceCity.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label5
            // 
            this.label5.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label5.Location = new System.Drawing.Point(15, 145);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 22);
            this.label5.TabIndex = 11;
            this.label5.Text = "Utca, házszám:";
            // 
            // tInvoiceStreet
            // 
            this.tInvoiceStreet.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tInvoiceStreet.Location = new System.Drawing.Point(140, 142);
            this.tInvoiceStreet.Name = "tInvoiceStreet";
            this.tInvoiceStreet.Size = new System.Drawing.Size(180, 27);
            this.tInvoiceStreet.TabIndex = 12;
            this.tInvoiceStreet.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label6.Location = new System.Drawing.Point(15, 180);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(125, 22);
            this.label6.TabIndex = 13;
            this.label6.Text = "Irányítószám:";
            // 
            // tInvoicePostalCode
            // 
            this.tInvoicePostalCode.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tInvoicePostalCode.Location = new System.Drawing.Point(140, 177);
            this.tInvoicePostalCode.Name = "tInvoicePostalCode";
            this.tInvoicePostalCode.Size = new System.Drawing.Size(180, 27);
            this.tInvoicePostalCode.TabIndex = 14;
            this.tInvoicePostalCode.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label7
            // 
            this.label7.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label7.Location = new System.Drawing.Point(15, 215);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(125, 22);
            this.label7.TabIndex = 15;
            this.label7.Text = "Adószám (ha van):";
            // 
            // tInvoiceVat
            // 
            this.tInvoiceVat.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tInvoiceVat.Location = new System.Drawing.Point(140, 212);
            this.tInvoiceVat.Name = "tInvoiceVat";
            this.tInvoiceVat.Size = new System.Drawing.Size(180, 27);
            this.tInvoiceVat.TabIndex = 16;
            this.tInvoiceVat.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label8
            // 
            this.label8.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label8.Location = new System.Drawing.Point(0, 5);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(125, 22);
            this.label8.TabIndex = 17;
            this.label8.Text = "Név:";
            // 
            // tPostalName
            // 
            this.tPostalName.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tPostalName.Location = new System.Drawing.Point(125, 2);
            this.tPostalName.Name = "tPostalName";
            this.tPostalName.Size = new System.Drawing.Size(190, 27);
            this.tPostalName.TabIndex = 18;
            this.tPostalName.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label9.Location = new System.Drawing.Point(0, 40);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(125, 22);
            this.label9.TabIndex = 19;
            this.label9.Text = "Ország:";
            // 
            // tPostalCountry
            // 
            this.tPostalCountry.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tPostalCountry.Location = new System.Drawing.Point(125, 37);
            this.tPostalCountry.Name = "tPostalCountry";
            this.tPostalCountry.Size = new System.Drawing.Size(190, 27);
            this.tPostalCountry.TabIndex = 20;
            this.tPostalCountry.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label10.Location = new System.Drawing.Point(0, 75);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(125, 22);
            this.label10.TabIndex = 21;
            this.label10.Text = "Város:";
            // 
            // tPostalCity
            // 
            this.tPostalCity.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tPostalCity.Location = new System.Drawing.Point(125, 72);
            this.tPostalCity.Name = "tPostalCity";
            this.tPostalCity.Size = new System.Drawing.Size(190, 27);
            this.tPostalCity.TabIndex = 22;
            this.tPostalCity.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label11
            // 
            this.label11.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label11.Location = new System.Drawing.Point(0, 110);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(125, 22);
            this.label11.TabIndex = 23;
            this.label11.Text = "Utca, házszám:";
            // 
            // tPostalStreet
            // 
            this.tPostalStreet.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tPostalStreet.Location = new System.Drawing.Point(125, 107);
            this.tPostalStreet.Name = "tPostalStreet";
            this.tPostalStreet.Size = new System.Drawing.Size(190, 27);
            this.tPostalStreet.TabIndex = 24;
            this.tPostalStreet.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // label12
            // 
            this.label12.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.label12.Location = new System.Drawing.Point(0, 145);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(125, 22);
            this.label12.TabIndex = 25;
            this.label12.Text = "Irányítószám:";
            // 
            // tPostalPostalCode
            // 
            this.tPostalPostalCode.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.tPostalPostalCode.Location = new System.Drawing.Point(125, 142);
            this.tPostalPostalCode.Name = "tPostalPostalCode";
            this.tPostalPostalCode.Size = new System.Drawing.Size(190, 27);
            this.tPostalPostalCode.TabIndex = 26;
            this.tPostalPostalCode.TextChanged += new System.EventHandler(this.Field_Changed);
            // 
            // cbSameAdress
            // 
            this.cbSameAdress.Checked = true;
            this.cbSameAdress.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSameAdress.ForeColor = System.Drawing.Color.FromArgb(22, 62, 35);
            this.cbSameAdress.Location = new System.Drawing.Point(330, 212);
            this.cbSameAdress.Name = "cbSameAdress";
            this.cbSameAdress.Size = new System.Drawing.Size(320, 26);
            this.cbSameAdress.TabIndex = 27;
            this.cbSameAdress.Text = "Megegyezik a számlázási címmel";
            this.cbSameAdress.UseVisualStyleBackColor = true;
            this.cbSameAdress.CheckedChanged += new System.EventHandler(this.cbSameAdress_CheckedChanged);
            // 
            // pPostal
            // 
            this.pPostal.Controls.Add(this.label8);
            this.pPostal.Controls.Add(this.tPostalName);
            this.pPostal.Controls.Add(this.label9);
            this.pPostal.Controls.Add(this.tPostalCountry);
            this.pPostal.Controls.Add(this.label10);
            this.pPostal.Controls.Add(this.tPostalCity);
            this.pPostal.Controls.Add(this.label11);
            this.pPostal.Controls.Add(this.tPostalStreet);
            this.pPostal.Controls.Add(this.label12);
            this.pPostal.Controls.Add(this.tPostalPostalCode);
            this.pPostal.Enabled = false;
            this.pPostal.Location = new System.Drawing.Point(330, 35);
            this.pPostal.Name = "pPostal";
            this.pPostal.Size = new System.Drawing.Size(330, 172);
            this.pPostal.TabIndex = 28;
            // 
            // pInvoice
            // 
            this.pInvoice.Controls.Add(this.lInvoice);
            this.pInvoice.Controls.Add(this.label2);
            this.pInvoice.Controls.Add(this.tInvoiceName);
            this.pInvoice.Controls.Add(this.label3);
            this.pInvoice.Controls.Add(this.tInvoiceCountry);
            this.pInvoice.Controls.Add(this.label4);
            this.pInvoice.Controls.Add(this.tInvoiceCity);
            this.pInvoice.Controls.Add(this.label5);
            this.pInvoice.Controls.Add(this.tInvoiceStreet);
            this.pInvoice.Controls.Add(this.label6);
            this.pInvoice.Controls.Add(this.tInvoicePostalCode);
            this.pInvoice.Controls.Add(this.label7);
            this.pInvoice.Controls.Add(this.tInvoiceVat);
            this.pInvoice.Controls.Add(this.lPostal);
            this.pInvoice.Controls.Add(this.pPostal);
            this.pInvoice.Controls.Add(this.cbSameAdress);
            this.pInvoice.Location = new System.Drawing.Point(11, 150);
            this.pInvoice.Name = "pInvoice";
            this.pInvoice.Size = new System.Drawing.Size(670, 250);
            this.pInvoice.TabIndex = 29;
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
            this.bNext.TabIndex = 30;
            this.bNext.Click += new System.EventHandler(this.bNext_Click);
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
            this.bBack.TabIndex = 31;
            this.bBack.Click += new System.EventHandler(this.bBack_Click);
            // 
            // RegistrationSnapIn
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(228, 234, 221);
            this.Controls.Add(this.bBack);
            this.Controls.Add(this.bNext);
            this.Controls.Add(this.pInvoice);
            this.Controls.Add(this.tEmail);
            this.Controls.Add(this.lEmail);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial Narrow", 12.75F);
            this.Name = "RegistrationSnapIn";
            this.Size = new System.Drawing.Size(700, 598);
            this.pPostal.ResumeLayout(false);
            this.pPostal.PerformLayout();
            this.pInvoice.ResumeLayout(false);
            this.pInvoice.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lEmail;
        private System.Windows.Forms.TextBox tEmail;
        private System.Windows.Forms.Label lInvoice;
        private System.Windows.Forms.Label lPostal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tInvoiceName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tInvoiceCountry;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tInvoiceCity;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tInvoiceStreet;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tInvoicePostalCode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tInvoiceVat;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tPostalName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tPostalCountry;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tPostalCity;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tPostalStreet;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tPostalPostalCode;
        private System.Windows.Forms.CheckBox cbSameAdress;
        private System.Windows.Forms.Panel pPostal;
        private System.Windows.Forms.Panel pInvoice;
        private BravaTro.Common.ImageButton bNext;
        private BravaTro.Common.ImageButton bBack;
    }
}
