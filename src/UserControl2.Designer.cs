namespace IOLModuleConfigurator
{
    partial class UserControl2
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

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btRead = new System.Windows.Forms.Button();
            this.txtReadDone = new System.Windows.Forms.TextBox();
            this.lbAddr = new System.Windows.Forms.Label();
            this.btSave = new System.Windows.Forms.Button();
            this.btWrite = new System.Windows.Forms.Button();
            this.txtSaveDone = new System.Windows.Forms.TextBox();
            this.txtWriteDone = new System.Windows.Forms.TextBox();
            this.TabPanParam2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelData = new System.Windows.Forms.Label();
            this.textData = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.SystemColors.Window;
            this.groupBox1.Controls.Add(this.btRead);
            this.groupBox1.Controls.Add(this.txtReadDone);
            this.groupBox1.Controls.Add(this.lbAddr);
            this.groupBox1.Controls.Add(this.btSave);
            this.groupBox1.Controls.Add(this.btWrite);
            this.groupBox1.Controls.Add(this.txtSaveDone);
            this.groupBox1.Controls.Add(this.txtWriteDone);
            this.groupBox1.Controls.Add(this.TabPanParam2);
            this.groupBox1.Controls.Add(this.labelData);
            this.groupBox1.Controls.Add(this.textData);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.groupBox1.Size = new System.Drawing.Size(522, 931);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // btRead
            // 
            this.btRead.Location = new System.Drawing.Point(12, 827);
            this.btRead.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btRead.Name = "btRead";
            this.btRead.Size = new System.Drawing.Size(154, 44);
            this.btRead.TabIndex = 12;
            this.btRead.Text = "Read";
            this.btRead.UseVisualStyleBackColor = true;
            this.btRead.Click += new System.EventHandler(this.btRead_Click);
            // 
            // txtReadDone
            // 
            this.txtReadDone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtReadDone.Location = new System.Drawing.Point(178, 829);
            this.txtReadDone.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtReadDone.Multiline = true;
            this.txtReadDone.Name = "txtReadDone";
            this.txtReadDone.ReadOnly = true;
            this.txtReadDone.Size = new System.Drawing.Size(332, 42);
            this.txtReadDone.TabIndex = 11;
            this.txtReadDone.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lbAddr
            // 
            this.lbAddr.AutoSize = true;
            this.lbAddr.Location = new System.Drawing.Point(24, 44);
            this.lbAddr.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lbAddr.Name = "lbAddr";
            this.lbAddr.Size = new System.Drawing.Size(97, 25);
            this.lbAddr.TabIndex = 10;
            this.lbAddr.Text = "Address:";
            // 
            // btSave
            // 
            this.btSave.Location = new System.Drawing.Point(12, 875);
            this.btSave.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(154, 40);
            this.btSave.TabIndex = 9;
            this.btSave.Text = "Save";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Visible = false;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // btWrite
            // 
            this.btWrite.Location = new System.Drawing.Point(12, 779);
            this.btWrite.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btWrite.Name = "btWrite";
            this.btWrite.Size = new System.Drawing.Size(154, 44);
            this.btWrite.TabIndex = 8;
            this.btWrite.Text = "Write";
            this.btWrite.UseVisualStyleBackColor = true;
            this.btWrite.Click += new System.EventHandler(this.btWrite_Click);
            // 
            // txtSaveDone
            // 
            this.txtSaveDone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSaveDone.Location = new System.Drawing.Point(178, 875);
            this.txtSaveDone.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtSaveDone.Multiline = true;
            this.txtSaveDone.Name = "txtSaveDone";
            this.txtSaveDone.ReadOnly = true;
            this.txtSaveDone.Size = new System.Drawing.Size(330, 40);
            this.txtSaveDone.TabIndex = 7;
            this.txtSaveDone.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtSaveDone.Visible = false;
            // 
            // txtWriteDone
            // 
            this.txtWriteDone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtWriteDone.Location = new System.Drawing.Point(178, 781);
            this.txtWriteDone.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.txtWriteDone.Multiline = true;
            this.txtWriteDone.Name = "txtWriteDone";
            this.txtWriteDone.ReadOnly = true;
            this.txtWriteDone.Size = new System.Drawing.Size(332, 42);
            this.txtWriteDone.TabIndex = 6;
            this.txtWriteDone.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TabPanParam2
            // 
            this.TabPanParam2.AutoSize = true;
            this.TabPanParam2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.TabPanParam2.Location = new System.Drawing.Point(18, 92);
            this.TabPanParam2.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.TabPanParam2.Name = "TabPanParam2";
            this.TabPanParam2.RowCount = 1;
            this.TabPanParam2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.TabPanParam2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.TabPanParam2.Size = new System.Drawing.Size(20, 38);
            this.TabPanParam2.TabIndex = 5;
            // 
            // labelData
            // 
            this.labelData.AutoSize = true;
            this.labelData.Location = new System.Drawing.Point(12, 496);
            this.labelData.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelData.Name = "labelData";
            this.labelData.Size = new System.Drawing.Size(63, 25);
            this.labelData.TabIndex = 3;
            this.labelData.Text = "Data:";
            // 
            // textData
            // 
            this.textData.Location = new System.Drawing.Point(12, 527);
            this.textData.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.textData.Multiline = true;
            this.textData.Name = "textData";
            this.textData.Size = new System.Drawing.Size(494, 242);
            this.textData.TabIndex = 2;
            // 
            // UserControl2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Name = "UserControl2";
            this.Size = new System.Drawing.Size(542, 958);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelData;
        private System.Windows.Forms.TextBox textData;
        private System.Windows.Forms.TableLayoutPanel TabPanParam2;
        private System.Windows.Forms.Button btSave;
        private System.Windows.Forms.Button btWrite;
        private System.Windows.Forms.TextBox txtSaveDone;
        private System.Windows.Forms.TextBox txtWriteDone;
        private System.Windows.Forms.Label lbAddr;
        private System.Windows.Forms.Button btRead;
        private System.Windows.Forms.TextBox txtReadDone;
    }
}
