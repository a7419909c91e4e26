using System.Resources;
namespace BravaTro.RemoteClient.Interview
{
    partial class PaymentSnapIn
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaymentSnapIn));
            this.pCard = new System.Windows.Forms.Panel();
            this.bCardPay = new BravaTro.Common.ImageButton();
            this.bCardNext = new BravaTro.Common.ImageButton();
            this.lCard = new System.Windows.Forms.Label();
            this.pPhone = new System.Windows.Forms.Panel();
            this.lPayPhone = new System.Windows.Forms.LinkLabel();
            this.bPhoneNext = new BravaTro.Common.ImageButton();
            this.lPhone = new System.Windows.Forms.Label();
            this.pTransfer = new System.Windows.Forms.Panel();
            this.lPayTransfer = new System.Windows.Forms.LinkLabel();
            this.bTransferFinish = new BravaTro.Common.ImageButton();
            this.bTransferNext = new BravaTro.Common.ImageButton();
            this.label5 = new System.Windows.Forms.Label();
            this.tTransferActivation = new System.Windows.Forms.TextBox();
            this.lTransfer = new System.Windows.Forms.Label();
            this.pPaymentType = new System.Windows.Forms.Panel();
            this.bCard = new BravaTro.Common.ImageButton();
            this.bPhone = new BravaTro.Common.ImageButton();
            this.bTransfer = new BravaTro.Common.ImageButton();
            this.label4 = new System.Windows.Forms.Label();
            this.pError = new System.Windows.Forms.Panel();
            this.lError = new System.Windows.Forms.Label();
            this.lImportant = new System.Windows.Forms.Label();
            this.bErrorPaymentType = new BravaTro.Common.ImageButton();
            this.bErrorExit = new BravaTro.Common.ImageButton();
            this.bErrorNext = new BravaTro.Common.ImageButton();
            this.lErrorMessage = new System.Windows.Forms.Label();
            this.pCard.SuspendLayout();
            this.pPhone.SuspendLayout();
            this.pTransfer.SuspendLayout();
            this.pPaymentType.SuspendLayout();
            this.pError.SuspendLayout();
            this.SuspendLayout();
            // 
            // pCard
            // 
            this.pCard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.pCard.Controls.Add(this.bCardPay);
            this.pCard.Controls.Add(this.bCardNext);
            this.pCard.Controls.Add(this.lCard);
            this.pCard.Location = new System.Drawing.Point(239, 7);
            this.pCard.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.pCard.Name = "pCard";
            this.pCard.Size = new System.Drawing.Size(136, 579);
            this.pCard.TabIndex = 2;
            // 
            // bCardPay
            // 
            this.bCardPay.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bCardPay.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.bCardPay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.bCardPay.Image = new BravaTro.Common.ImageButtonType("fizetes_online.PNG");
            this.bCardPay.IsTransparent = true;
            this.bCardPay.Location = new System.Drawing.Point(165, 518);
            this.bCardPay.MaximumSize = new System.Drawing.Size(146, 68);
            this.bCardPay.MinimumSize = new System.Drawing.Size(146, 68);
            this.bCardPay.Name = "bCardPay";
            this.bCardPay.Size = new System.Drawing.Size(146, 68);
            this.bCardPay.TabIndex = 9;
            this.bCardPay.Click += new System.EventHandler(this.bCardPay_Click);
            // 
            // bCardNext
            // 
            this.bCardNext.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bCardNext.Image = new BravaTro.Common.ImageButtonType("fizetes_folytatas.PNG");
            this.bCardNext.IsTransparent = true;
            this.bCardNext.Location = new System.Drawing.Point(357, 518);
            this.bCardNext.MaximumSize = new System.Drawing.Size(146, 35);
            this.bCardNext.MinimumSize = new System.Drawing.Size(146, 35);
            this.bCardNext.Name = "bCardNext";
            this.bCardNext.Size = new System.Drawing.Size(146, 35);
            this.bCardNext.TabIndex = 8;
            this.bCardNext.Click += new System.EventHandler(this.bCardNext_Click);
            // 
            // lCard
            // 
            this.lCard.Location = new System.Drawing.Point(37, 182);
            this.lCard.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lCard.Name = "lCard";
            this.lCard.Size = new System.Drawing.Size(578, 156);
            this.lCard.TabIndex = 0;
            this.lCard.Text = resources.GetString("lCard.Text");
            this.lCard.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pPhone
            // 
            this.pPhone.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.pPhone.Controls.Add(this.lPayPhone);
            this.pPhone.Controls.Add(this.bPhoneNext);
            this.pPhone.Controls.Add(this.lPhone);
            this.pPhone.Location = new System.Drawing.Point(339, 55);
            this.pPhone.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.pPhone.Name = "pPhone";
            this.pPhone.Size = new System.Drawing.Size(109, 486);
            this.pPhone.TabIndex = 1;
            // 
            // lPayPhone
            // 
            this.lPayPhone.AutoSize = true;
            this.lPayPhone.Location = new System.Drawing.Point(4, 0);
            this.lPayPhone.Name = "lPayPhone";
            this.lPayPhone.Size = new System.Drawing.Size(53, 22);
            this.lPayPhone.TabIndex = 11;
            this.lPayPhone.TabStop = true;
            this.lPayPhone.Text = "DEMO";
            this.lPayPhone.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lPayHack_LinkClicked);
            // 
            // bPhoneNext
            // 
            this.bPhoneNext.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bPhoneNext.Image = new BravaTro.Common.ImageButtonType("fizetes_folytatas.PNG");
            this.bPhoneNext.IsTransparent = true;
            this.bPhoneNext.Location = new System.Drawing.Point(284, 504);
            this.bPhoneNext.MaximumSize = new System.Drawing.Size(146, 35);
            this.bPhoneNext.MinimumSize = new System.Drawing.Size(146, 35);
            this.bPhoneNext.Name = "bPhoneNext";
            this.bPhoneNext.Size = new System.Drawing.Size(146, 35);
            this.bPhoneNext.TabIndex = 10;
            this.bPhoneNext.Click += new System.EventHandler(this.bPhoneNext_Click);
            // 
            // lPhone
            // 
            this.lPhone.Dock = System.Windows.Forms.DockStyle.Top;
            this.lPhone.Location = new System.Drawing.Point(0, 0);
            this.lPhone.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lPhone.Name = "lPhone";
            this.lPhone.Padding = new System.Windows.Forms.Padding(30, 40, 30, 0);
            this.lPhone.Size = new System.Drawing.Size(109, 297);
            this.lPhone.TabIndex = 6;
            this.lPhone.Text = resources.GetString("lPhone.Text");
            // 
            // pTransfer
            // 
            this.pTransfer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.pTransfer.Controls.Add(this.lPayTransfer);
            this.pTransfer.Controls.Add(this.bTransferFinish);
            this.pTransfer.Controls.Add(this.bTransferNext);
            this.pTransfer.Controls.Add(this.label5);
            this.pTransfer.Controls.Add(this.tTransferActivation);
            this.pTransfer.Controls.Add(this.lTransfer);
            this.pTransfer.Font = new System.Drawing.Font("Arial Narrow", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.pTransfer.Location = new System.Drawing.Point(118, 39);
            this.pTransfer.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.pTransfer.Name = "pTransfer";
            this.pTransfer.Size = new System.Drawing.Size(111, 467);
            this.pTransfer.TabIndex = 0;
            // 
            // lPayTransfer
            // 
            this.lPayTransfer.AutoSize = true;
            this.lPayTransfer.Location = new System.Drawing.Point(3, 6);
            this.lPayTransfer.Name = "lPayTransfer";
            this.lPayTransfer.Size = new System.Drawing.Size(53, 22);
            this.lPayTransfer.TabIndex = 12;
            this.lPayTransfer.TabStop = true;
            this.lPayTransfer.Text = "DEMO";
            this.lPayTransfer.Visible = false;
            this.lPayTransfer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lPayHack_LinkClicked);
            // 
            // bTransferFinish
            // 
            this.bTransferFinish.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bTransferFinish.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.bTransferFinish.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.bTransferFinish.Image = new BravaTro.Common.ImageButtonType("fizetes_kesobb.PNG");
            this.bTransferFinish.IsTransparent = true;
            this.bTransferFinish.Location = new System.Drawing.Point(317, 531);
            this.bTransferFinish.MaximumSize = new System.Drawing.Size(146, 35);
            this.bTransferFinish.MinimumSize = new System.Drawing.Size(146, 35);
            this.bTransferFinish.Name = "bTransferFinish";
            this.bTransferFinish.Size = new System.Drawing.Size(146, 35);
            this.bTransferFinish.TabIndex = 7;
            this.bTransferFinish.Click += new System.EventHandler(this.bTransferFinish_Click);
            // 
            // bTransferNext
            // 
            this.bTransferNext.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bTransferNext.Image = new BravaTro.Common.ImageButtonType("fizetes_folytatas.PNG");
            this.bTransferNext.IsTransparent = true;
            this.bTransferNext.Location = new System.Drawing.Point(502, 531);
            this.bTransferNext.MaximumSize = new System.Drawing.Size(146, 35);
            this.bTransferNext.MinimumSize = new System.Drawing.Size(146, 35);
            this.bTransferNext.Name = "bTransferNext";
            this.bTransferNext.Size = new System.Drawing.Size(146, 35);
            this.bTransferNext.TabIndex = 6;
            this.bTransferNext.Click += new System.EventHandler(this.bTransferNext_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(37, 439);
            this.label5.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 22);
            this.label5.TabIndex = 5;
            this.label5.Text = "Aktiváló kód:";
            // 
            // tTransferActivation
            // 
            this.tTransferActivation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tTransferActivation.Location = new System.Drawing.Point(134, 437);
            this.tTransferActivation.Name = "tTransferActivation";
            this.tTransferActivation.Size = new System.Drawing.Size(270, 27);
            this.tTransferActivation.TabIndex = 4;
            // 
            // lTransfer
            // 
            this.lTransfer.Dock = System.Windows.Forms.DockStyle.Top;
            this.lTransfer.Location = new System.Drawing.Point(0, 0);
            this.lTransfer.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lTransfer.Name = "lTransfer";
            this.lTransfer.Padding = new System.Windows.Forms.Padding(30, 40, 30, 0);
            this.lTransfer.Size = new System.Drawing.Size(111, 421);
            this.lTransfer.TabIndex = 2;
            this.lTransfer.Text = resources.GetString("lTransfer.Text");
            // 
            // pPaymentType
            // 
            this.pPaymentType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.pPaymentType.Controls.Add(this.bCard);
            this.pPaymentType.Controls.Add(this.bPhone);
            this.pPaymentType.Controls.Add(this.bTransfer);
            this.pPaymentType.Controls.Add(this.label4);
            this.pPaymentType.Location = new System.Drawing.Point(0, 0);
            this.pPaymentType.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.pPaymentType.Name = "pPaymentType";
            this.pPaymentType.Size = new System.Drawing.Size(108, 545);
            this.pPaymentType.TabIndex = 4;
            // 
            // bCard
            // 
            this.bCard.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bCard.Image = new BravaTro.Common.ImageButtonType("fizetes_kartya.PNG");
            this.bCard.IsTransparent = true;
            this.bCard.Location = new System.Drawing.Point(125, 280);
            this.bCard.MaximumSize = new System.Drawing.Size(195, 65);
            this.bCard.MinimumSize = new System.Drawing.Size(195, 65);
            this.bCard.Name = "bCard";
            this.bCard.Size = new System.Drawing.Size(195, 65);
            this.bCard.TabIndex = 3;
            this.bCard.Click += new System.EventHandler(this.bCard_Click);
            // 
            // bPhone
            // 
            this.bPhone.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bPhone.Image = new BravaTro.Common.ImageButtonType("fizetes_mobil.PNG");
            this.bPhone.IsTransparent = true;
            this.bPhone.Location = new System.Drawing.Point(225, 383);
            this.bPhone.MaximumSize = new System.Drawing.Size(195, 64);
            this.bPhone.MinimumSize = new System.Drawing.Size(195, 64);
            this.bPhone.Name = "bPhone";
            this.bPhone.Size = new System.Drawing.Size(195, 64);
            this.bPhone.TabIndex = 2;
            this.bPhone.Visible = false;
            this.bPhone.Click += new System.EventHandler(this.bPhone_Click);
            // 
            // bTransfer
            // 
            this.bTransfer.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bTransfer.Image = new BravaTro.Common.ImageButtonType("fizetes_atutalas.PNG");
            this.bTransfer.IsTransparent = true;
            this.bTransfer.Location = new System.Drawing.Point(339, 280);
            this.bTransfer.MaximumSize = new System.Drawing.Size(195, 62);
            this.bTransfer.MinimumSize = new System.Drawing.Size(195, 62);
            this.bTransfer.Name = "bTransfer";
            this.bTransfer.Size = new System.Drawing.Size(195, 62);
            this.bTransfer.TabIndex = 1;
            this.bTransfer.Click += new System.EventHandler(this.bTransfer_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(62)))), ((int)(((byte)(35)))));
            this.label4.Location = new System.Drawing.Point(239, 205);
            this.label4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(164, 22);
            this.label4.TabIndex = 0;
            this.label4.Text = "Hogyan szeretne fizetni?";
            // 
            // pError
            // 
            this.pError.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.pError.Controls.Add(this.lError);
            this.pError.Controls.Add(this.lImportant);
            this.pError.Controls.Add(this.bErrorPaymentType);
            this.pError.Controls.Add(this.bErrorExit);
            this.pError.Controls.Add(this.bErrorNext);
            this.pError.Controls.Add(this.lErrorMessage);
            this.pError.Location = new System.Drawing.Point(471, 7);
            this.pError.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.pError.Name = "pError";
            this.pError.Size = new System.Drawing.Size(261, 543);
            this.pError.TabIndex = 5;
            // 
            // lError
            // 
            this.lError.Dock = System.Windows.Forms.DockStyle.Top;
            this.lError.Location = new System.Drawing.Point(0, 0);
            this.lError.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lError.Name = "lError";
            this.lError.Padding = new System.Windows.Forms.Padding(30, 160, 30, 0);
            this.lError.Size = new System.Drawing.Size(261, 330);
            this.lError.TabIndex = 6;
            this.lError.Text = resources.GetString("lError.Text");
            // 
            // lImportant
            // 
            this.lImportant.AutoSize = true;
            this.lImportant.Font = new System.Drawing.Font("Arial Narrow", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lImportant.Location = new System.Drawing.Point(31, 343);
            this.lImportant.Name = "lImportant";
            this.lImportant.Size = new System.Drawing.Size(560, 22);
            this.lImportant.TabIndex = 19;
            this.lImportant.Text = "FONTOS: mindenképpen tüntesse fel az e-mailben a {PaymentCode} kódszámot!";
            // 
            // bErrorPaymentType
            // 
            this.bErrorPaymentType.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bErrorPaymentType.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.bErrorPaymentType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.bErrorPaymentType.Image = new BravaTro.Common.ImageButtonType("fizetes_mashogy.PNG");
            this.bErrorPaymentType.IsTransparent = true;
            this.bErrorPaymentType.Location = new System.Drawing.Point(67, 503);
            this.bErrorPaymentType.MaximumSize = new System.Drawing.Size(146, 35);
            this.bErrorPaymentType.MinimumSize = new System.Drawing.Size(146, 35);
            this.bErrorPaymentType.Name = "bErrorPaymentType";
            this.bErrorPaymentType.Size = new System.Drawing.Size(146, 35);
            this.bErrorPaymentType.TabIndex = 18;
            this.bErrorPaymentType.Click += new System.EventHandler(this.bErrorPaymentType_Click);
            // 
            // bErrorExit
            // 
            this.bErrorExit.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bErrorExit.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.bErrorExit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
            this.bErrorExit.Image = new BravaTro.Common.ImageButtonType("fizetes_megszakitas.PNG");
            this.bErrorExit.IsTransparent = true;
            this.bErrorExit.Location = new System.Drawing.Point(271, 503);
            this.bErrorExit.MaximumSize = new System.Drawing.Size(146, 35);
            this.bErrorExit.MinimumSize = new System.Drawing.Size(146, 35);
            this.bErrorExit.Name = "bErrorExit";
            this.bErrorExit.Size = new System.Drawing.Size(146, 35);
            this.bErrorExit.TabIndex = 16;
            this.bErrorExit.Click += new System.EventHandler(this.bErrorExit_Click);
            // 
            // bErrorNext
            // 
            this.bErrorNext.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bErrorNext.Image = new BravaTro.Common.ImageButtonType("fizetes_folytatas.PNG");
            this.bErrorNext.IsTransparent = true;
            this.bErrorNext.Location = new System.Drawing.Point(465, 503);
            this.bErrorNext.MaximumSize = new System.Drawing.Size(146, 35);
            this.bErrorNext.MinimumSize = new System.Drawing.Size(146, 35);
            this.bErrorNext.Name = "bErrorNext";
            this.bErrorNext.Size = new System.Drawing.Size(146, 35);
            this.bErrorNext.TabIndex = 10;
            this.bErrorNext.Click += new System.EventHandler(this.bErrorNext_Click);
            // 
            // lErrorMessage
            // 
            this.lErrorMessage.AutoSize = true;
            this.lErrorMessage.Location = new System.Drawing.Point(31, 203);
            this.lErrorMessage.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lErrorMessage.Name = "lErrorMessage";
            this.lErrorMessage.Size = new System.Drawing.Size(505, 22);
            this.lErrorMessage.TabIndex = 13;
            this.lErrorMessage.Text = "Kérem, ellenőrizze, hogy megkapta az email alapú visszaigazolást a fizetésről.";
            // 
            // PaymentSnapIn
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Controls.Add(this.pCard);
            this.Controls.Add(this.pPaymentType);
            this.Controls.Add(this.pTransfer);
            this.Controls.Add(this.pError);
            this.Controls.Add(this.pPhone);
            this.Font = new System.Drawing.Font("Arial Narrow", 12.75F);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(62)))), ((int)(((byte)(35)))));
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.Name = "PaymentSnapIn";
            this.Size = new System.Drawing.Size(698, 598);
            this.Load += new System.EventHandler(this.PaymentSnapIn_Load);
            this.pCard.ResumeLayout(false);
            this.pPhone.ResumeLayout(false);
            this.pPhone.PerformLayout();
            this.pTransfer.ResumeLayout(false);
            this.pTransfer.PerformLayout();
            this.pPaymentType.ResumeLayout(false);
            this.pPaymentType.PerformLayout();
            this.pError.ResumeLayout(false);
            this.pError.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel errorReturnPanel;
        private System.Windows.Forms.Panel pCard;
        private System.Windows.Forms.Label lCard;
        private System.Windows.Forms.Label lTransfer;
        private System.Windows.Forms.Panel pPhone;
        private System.Windows.Forms.Panel pTransfer;
        private System.Windows.Forms.Label lPhone;
        private System.Windows.Forms.Panel pPaymentType;
        private System.Windows.Forms.Label label4;
        private BravaTro.Common.ImageButton bCard;
        private BravaTro.Common.ImageButton bPhone;
        private BravaTro.Common.ImageButton bTransfer;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tTransferActivation;
        private BravaTro.Common.ImageButton bTransferNext;
        private BravaTro.Common.ImageButton bTransferFinish;
        private BravaTro.Common.ImageButton bCardPay;
        private BravaTro.Common.ImageButton bCardNext;
        private BravaTro.Common.ImageButton bPhoneNext;
        private System.Windows.Forms.Panel pError;
        private BravaTro.Common.ImageButton bErrorNext;
        private System.Windows.Forms.Label lError;
        private System.Windows.Forms.Label lErrorMessage;
        private BravaTro.Common.ImageButton bErrorExit;
        private BravaTro.Common.ImageButton bErrorPaymentType;
        private System.Windows.Forms.Label lImportant;
        private System.Windows.Forms.LinkLabel lPayPhone;
        private System.Windows.Forms.LinkLabel lPayTransfer;
    }
}
