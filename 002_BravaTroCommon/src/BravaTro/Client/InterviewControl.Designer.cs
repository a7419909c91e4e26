namespace BravaTro.Client
{
    partial class InterviewControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel layout2button;
        private System.Windows.Forms.Panel pButton21;
        private System.Windows.Forms.Panel pButton22;
        private System.Windows.Forms.TableLayoutPanel layout6button;
        private System.Windows.Forms.Panel pButton63;
        private System.Windows.Forms.Panel pButton61;
        private System.Windows.Forms.Panel pButton65;
        private System.Windows.Forms.Panel pButton66;
        private System.Windows.Forms.Panel pButton64;
        private System.Windows.Forms.Panel pButton62;
        private BravaTro.Common.ImageButton bLogo;
        private System.Windows.Forms.TableLayoutPanel layout1button;
        private System.Windows.Forms.TableLayoutPanel layout4button;
        private System.Windows.Forms.Panel pButton43;
        private System.Windows.Forms.Panel pButton44;
        private System.Windows.Forms.Panel pButton42;
        private System.Windows.Forms.Panel pButton41;
        private System.Windows.Forms.TableLayoutPanel layout0button;
        private System.Windows.Forms.TableLayoutPanel layout3button;
        private System.Windows.Forms.Panel pButton33;
        private System.Windows.Forms.Panel pButton31;
        private System.Windows.Forms.Panel pButton32;
        private System.Windows.Forms.TableLayoutPanel layout5button;
        private System.Windows.Forms.Panel pButton51;
        private System.Windows.Forms.Panel pButton53;
        private System.Windows.Forms.Panel pButton52;
        private System.Windows.Forms.Panel pButton54;
        private System.Windows.Forms.Panel pButton55;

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
            this.layout2button = new System.Windows.Forms.TableLayoutPanel();
            this.pButton21 = new System.Windows.Forms.Panel();
            this.pButton22 = new System.Windows.Forms.Panel();
            this.layout6button = new System.Windows.Forms.TableLayoutPanel();
            this.pButton66 = new System.Windows.Forms.Panel();
            this.pButton61 = new System.Windows.Forms.Panel();
            this.pButton63 = new System.Windows.Forms.Panel();
            this.pButton62 = new System.Windows.Forms.Panel();
            this.pButton64 = new System.Windows.Forms.Panel();
            this.pButton65 = new System.Windows.Forms.Panel();
            this.layout1button = new System.Windows.Forms.TableLayoutPanel();
            this.layout4button = new System.Windows.Forms.TableLayoutPanel();
            this.pButton42 = new System.Windows.Forms.Panel();
            this.pButton43 = new System.Windows.Forms.Panel();
            this.pButton44 = new System.Windows.Forms.Panel();
            this.pButton41 = new System.Windows.Forms.Panel();
            this.layout0button = new System.Windows.Forms.TableLayoutPanel();
            this.layout3button = new System.Windows.Forms.TableLayoutPanel();
            this.pButton33 = new System.Windows.Forms.Panel();
            this.pButton31 = new System.Windows.Forms.Panel();
            this.pButton32 = new System.Windows.Forms.Panel();
            this.layout5button = new System.Windows.Forms.TableLayoutPanel();
            this.pButton51 = new System.Windows.Forms.Panel();
            this.pButton53 = new System.Windows.Forms.Panel();
            this.pButton52 = new System.Windows.Forms.Panel();
            this.pButton54 = new System.Windows.Forms.Panel();
            this.pButton55 = new System.Windows.Forms.Panel();
            this.bLogo = new BravaTro.Common.ImageButton();
            this.layout2button.SuspendLayout();
            this.layout6button.SuspendLayout();
            this.layout4button.SuspendLayout();
            this.layout0button.SuspendLayout();
            this.layout3button.SuspendLayout();
            this.layout5button.SuspendLayout();
            this.SuspendLayout();
            // 
            // layout2button
            // 
            this.layout2button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.layout2button.ColumnCount = 1;
            this.layout2button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout2button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout2button.Controls.Add(this.pButton21, 0, 1);
            this.layout2button.Controls.Add(this.pButton22, 0, 2);
            this.layout2button.Location = new System.Drawing.Point(156, 11);
            this.layout2button.Margin = new System.Windows.Forms.Padding(0);
            this.layout2button.Name = "layout2button";
            this.layout2button.RowCount = 4;
            this.layout2button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout2button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout2button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.layout2button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout2button.Size = new System.Drawing.Size(90, 381);
            this.layout2button.TabIndex = 5;
            // 
            // pButton21
            // 
            this.pButton21.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton21.Location = new System.Drawing.Point(0, 100);
            this.pButton21.Margin = new System.Windows.Forms.Padding(0);
            this.pButton21.Name = "pButton21";
            this.pButton21.Size = new System.Drawing.Size(90, 90);
            this.pButton21.TabIndex = 9;
            // 
            // pButton22
            // 
            this.pButton22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton22.Location = new System.Drawing.Point(0, 190);
            this.pButton22.Margin = new System.Windows.Forms.Padding(0);
            this.pButton22.Name = "pButton22";
            this.pButton22.Size = new System.Drawing.Size(90, 90);
            this.pButton22.TabIndex = 7;
            // 
            // layout6button
            // 
            this.layout6button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.layout6button.ColumnCount = 1;
            this.layout6button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout6button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout6button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout6button.Controls.Add(this.pButton66, 0, 5);
            this.layout6button.Controls.Add(this.pButton61, 0, 0);
            this.layout6button.Controls.Add(this.pButton63, 0, 2);
            this.layout6button.Controls.Add(this.pButton62, 0, 1);
            this.layout6button.Controls.Add(this.pButton64, 0, 3);
            this.layout6button.Controls.Add(this.pButton65, 0, 4);
            this.layout6button.Location = new System.Drawing.Point(594, 14);
            this.layout6button.Margin = new System.Windows.Forms.Padding(0);
            this.layout6button.Name = "layout6button";
            this.layout6button.RowCount = 6;
            this.layout6button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout6button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout6button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout6button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout6button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout6button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout6button.Size = new System.Drawing.Size(152, 378);
            this.layout6button.TabIndex = 8;
            // 
            // pButton66
            // 
            this.pButton66.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton66.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton66.Location = new System.Drawing.Point(0, 310);
            this.pButton66.Margin = new System.Windows.Forms.Padding(0);
            this.pButton66.Name = "pButton66";
            this.pButton66.Size = new System.Drawing.Size(152, 68);
            this.pButton66.TabIndex = 10;
            // 
            // pButton61
            // 
            this.pButton61.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton61.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton61.Location = new System.Drawing.Point(0, 0);
            this.pButton61.Margin = new System.Windows.Forms.Padding(0);
            this.pButton61.Name = "pButton61";
            this.pButton61.Size = new System.Drawing.Size(152, 62);
            this.pButton61.TabIndex = 9;
            // 
            // pButton63
            // 
            this.pButton63.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton63.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton63.Location = new System.Drawing.Point(0, 124);
            this.pButton63.Margin = new System.Windows.Forms.Padding(0);
            this.pButton63.Name = "pButton63";
            this.pButton63.Size = new System.Drawing.Size(152, 62);
            this.pButton63.TabIndex = 12;
            // 
            // pButton62
            // 
            this.pButton62.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton62.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton62.Location = new System.Drawing.Point(0, 62);
            this.pButton62.Margin = new System.Windows.Forms.Padding(0);
            this.pButton62.Name = "pButton62";
            this.pButton62.Size = new System.Drawing.Size(152, 62);
            this.pButton62.TabIndex = 7;
            // 
            // pButton64
            // 
            this.pButton64.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton64.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton64.Location = new System.Drawing.Point(0, 186);
            this.pButton64.Margin = new System.Windows.Forms.Padding(0);
            this.pButton64.Name = "pButton64";
            this.pButton64.Size = new System.Drawing.Size(152, 62);
            this.pButton64.TabIndex = 9;
            // 
            // pButton65
            // 
            this.pButton65.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton65.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton65.Location = new System.Drawing.Point(0, 248);
            this.pButton65.Margin = new System.Windows.Forms.Padding(0);
            this.pButton65.Name = "pButton65";
            this.pButton65.Size = new System.Drawing.Size(152, 62);
            this.pButton65.TabIndex = 11;
            // 
            // layout1button
            // 
            this.layout1button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.layout1button.ColumnCount = 1;
            this.layout1button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout1button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout1button.Location = new System.Drawing.Point(53, 11);
            this.layout1button.Margin = new System.Windows.Forms.Padding(0);
            this.layout1button.Name = "layout1button";
            this.layout1button.RowCount = 1;
            this.layout1button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout1button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 381F));
            this.layout1button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 381F));
            this.layout1button.Size = new System.Drawing.Size(91, 381);
            this.layout1button.TabIndex = 10;
            // 
            // layout4button
            // 
            this.layout4button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.layout4button.ColumnCount = 1;
            this.layout4button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout4button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout4button.Controls.Add(this.pButton42, 0, 2);
            this.layout4button.Controls.Add(this.pButton43, 0, 3);
            this.layout4button.Controls.Add(this.pButton44, 0, 4);
            this.layout4button.Controls.Add(this.pButton41, 0, 1);
            this.layout4button.Location = new System.Drawing.Point(390, 11);
            this.layout4button.Margin = new System.Windows.Forms.Padding(0);
            this.layout4button.Name = "layout4button";
            this.layout4button.RowCount = 6;
            this.layout4button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.layout4button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layout4button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layout4button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layout4button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.layout4button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.layout4button.Size = new System.Drawing.Size(103, 381);
            this.layout4button.TabIndex = 11;
            // 
            // pButton42
            // 
            this.pButton42.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton42.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton42.Location = new System.Drawing.Point(0, 120);
            this.pButton42.Margin = new System.Windows.Forms.Padding(0);
            this.pButton42.Name = "pButton42";
            this.pButton42.Size = new System.Drawing.Size(103, 70);
            this.pButton42.TabIndex = 9;
            // 
            // pButton43
            // 
            this.pButton43.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton43.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton43.Location = new System.Drawing.Point(0, 190);
            this.pButton43.Margin = new System.Windows.Forms.Padding(0);
            this.pButton43.Name = "pButton43";
            this.pButton43.Size = new System.Drawing.Size(103, 70);
            this.pButton43.TabIndex = 11;
            // 
            // pButton44
            // 
            this.pButton44.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton44.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton44.Location = new System.Drawing.Point(0, 260);
            this.pButton44.Margin = new System.Windows.Forms.Padding(0);
            this.pButton44.Name = "pButton44";
            this.pButton44.Size = new System.Drawing.Size(103, 70);
            this.pButton44.TabIndex = 10;
            // 
            // pButton41
            // 
            this.pButton41.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton41.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton41.Location = new System.Drawing.Point(0, 50);
            this.pButton41.Margin = new System.Windows.Forms.Padding(0);
            this.pButton41.Name = "pButton41";
            this.pButton41.Size = new System.Drawing.Size(103, 70);
            this.pButton41.TabIndex = 7;
            // 
            // layout0button
            // 
            this.layout0button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.layout0button.ColumnCount = 1;
            this.layout0button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout0button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout0button.Controls.Add(this.bLogo, 0, 0);
            this.layout0button.Location = new System.Drawing.Point(769, 11);
            this.layout0button.Margin = new System.Windows.Forms.Padding(0);
            this.layout0button.Name = "layout0button";
            this.layout0button.RowCount = 1;
            this.layout0button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout0button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 381F));
            this.layout0button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 381F));
            this.layout0button.Size = new System.Drawing.Size(139, 395);
            this.layout0button.TabIndex = 13;
            // 
            // layout3button
            // 
            this.layout3button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.layout3button.ColumnCount = 1;
            this.layout3button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout3button.Controls.Add(this.pButton33, 0, 3);
            this.layout3button.Controls.Add(this.pButton31, 0, 1);
            this.layout3button.Controls.Add(this.pButton32, 0, 2);
            this.layout3button.Location = new System.Drawing.Point(255, 11);
            this.layout3button.Margin = new System.Windows.Forms.Padding(0);
            this.layout3button.Name = "layout3button";
            this.layout3button.RowCount = 5;
            this.layout3button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout3button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout3button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout3button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.layout3button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.layout3button.Size = new System.Drawing.Size(123, 381);
            this.layout3button.TabIndex = 14;
            // 
            // pButton33
            // 
            this.pButton33.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton33.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton33.Location = new System.Drawing.Point(0, 220);
            this.pButton33.Margin = new System.Windows.Forms.Padding(0);
            this.pButton33.Name = "pButton33";
            this.pButton33.Size = new System.Drawing.Size(123, 60);
            this.pButton33.TabIndex = 15;
            // 
            // pButton31
            // 
            this.pButton31.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton31.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton31.Location = new System.Drawing.Point(0, 100);
            this.pButton31.Margin = new System.Windows.Forms.Padding(0);
            this.pButton31.Name = "pButton31";
            this.pButton31.Size = new System.Drawing.Size(123, 60);
            this.pButton31.TabIndex = 9;
            // 
            // pButton32
            // 
            this.pButton32.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton32.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton32.Location = new System.Drawing.Point(0, 160);
            this.pButton32.Margin = new System.Windows.Forms.Padding(0);
            this.pButton32.Name = "pButton32";
            this.pButton32.Size = new System.Drawing.Size(123, 60);
            this.pButton32.TabIndex = 7;
            // 
            // layout5button
            // 
            this.layout5button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.layout5button.ColumnCount = 1;
            this.layout5button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layout5button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout5button.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.layout5button.Controls.Add(this.pButton51, 0, 0);
            this.layout5button.Controls.Add(this.pButton53, 0, 2);
            this.layout5button.Controls.Add(this.pButton52, 0, 1);
            this.layout5button.Controls.Add(this.pButton54, 0, 3);
            this.layout5button.Controls.Add(this.pButton55, 0, 4);
            this.layout5button.Location = new System.Drawing.Point(504, 11);
            this.layout5button.Margin = new System.Windows.Forms.Padding(0);
            this.layout5button.Name = "layout5button";
            this.layout5button.RowCount = 5;
            this.layout5button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout5button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout5button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout5button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout5button.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.layout5button.Size = new System.Drawing.Size(80, 381);
            this.layout5button.TabIndex = 15;
            // 
            // pButton51
            // 
            this.pButton51.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton51.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton51.Location = new System.Drawing.Point(0, 0);
            this.pButton51.Margin = new System.Windows.Forms.Padding(0);
            this.pButton51.Name = "pButton51";
            this.pButton51.Size = new System.Drawing.Size(80, 76);
            this.pButton51.TabIndex = 9;
            // 
            // pButton53
            // 
            this.pButton53.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton53.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton53.Location = new System.Drawing.Point(0, 152);
            this.pButton53.Margin = new System.Windows.Forms.Padding(0);
            this.pButton53.Name = "pButton53";
            this.pButton53.Size = new System.Drawing.Size(80, 76);
            this.pButton53.TabIndex = 12;
            // 
            // pButton52
            // 
            this.pButton52.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton52.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton52.Location = new System.Drawing.Point(0, 76);
            this.pButton52.Margin = new System.Windows.Forms.Padding(0);
            this.pButton52.Name = "pButton52";
            this.pButton52.Size = new System.Drawing.Size(80, 76);
            this.pButton52.TabIndex = 7;
            // 
            // pButton54
            // 
            this.pButton54.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton54.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton54.Location = new System.Drawing.Point(0, 228);
            this.pButton54.Margin = new System.Windows.Forms.Padding(0);
            this.pButton54.Name = "pButton54";
            this.pButton54.Size = new System.Drawing.Size(80, 76);
            this.pButton54.TabIndex = 9;
            // 
            // pButton55
            // 
            this.pButton55.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(214)))), ((int)(((byte)(184)))));
            this.pButton55.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pButton55.Location = new System.Drawing.Point(0, 304);
            this.pButton55.Margin = new System.Windows.Forms.Padding(0);
            this.pButton55.Name = "pButton55";
            this.pButton55.Size = new System.Drawing.Size(80, 77);
            this.pButton55.TabIndex = 11;
            // 
            // bLogo
            // 
            this.bLogo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.bLogo.ButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.bLogo.Image = new BravaTro.Common.ImageButtonType("inditas_Logo.PNG");
            this.bLogo.IsTransparent = false;
            this.bLogo.Location = new System.Drawing.Point(3, 169);
            this.bLogo.MaximumSize = new System.Drawing.Size(265, 57);
            this.bLogo.MinimumSize = new System.Drawing.Size(265, 57);
            this.bLogo.Name = "bLogo";
            this.bLogo.Size = new System.Drawing.Size(265, 57);
            this.bLogo.TabIndex = 4;
            // 
            // InterviewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layout5button);
            this.Controls.Add(this.layout3button);
            this.Controls.Add(this.layout0button);
            this.Controls.Add(this.layout4button);
            this.Controls.Add(this.layout1button);
            this.Controls.Add(this.layout6button);
            this.Controls.Add(this.layout2button);
            this.Name = "InterviewControl";
            this.Size = new System.Drawing.Size(1016, 741);
            this.Load += new System.EventHandler(this.InterviewControl_Load);
            this.layout2button.ResumeLayout(false);
            this.layout6button.ResumeLayout(false);
            this.layout4button.ResumeLayout(false);
            this.layout0button.ResumeLayout(false);
            this.layout3button.ResumeLayout(false);
            this.layout5button.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
