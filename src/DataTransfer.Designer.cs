namespace 钢筋检测分析软件
{
    partial class DataTransfer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTransfer));
            this.btnCancel = new System.Windows.Forms.Button();
            this.labTransInfo = new System.Windows.Forms.Label();
            this.btnStartTrans = new System.Windows.Forms.Button();
            this.tabCntrlData = new System.Windows.Forms.TabControl();
            this.tabPageTransfer = new System.Windows.Forms.TabPage();
            this.tabPageBinData = new System.Windows.Forms.TabPage();
            this.tabCntrlData.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnCancel.Location = new System.Drawing.Point(163, 128);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(82, 30);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取  消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // labTransInfo
            // 
            this.labTransInfo.AutoSize = true;
            this.labTransInfo.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labTransInfo.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTransInfo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.labTransInfo.Location = new System.Drawing.Point(50, 60);
            this.labTransInfo.Name = "labTransInfo";
            this.labTransInfo.Size = new System.Drawing.Size(175, 14);
            this.labTransInfo.TabIndex = 1;
            this.labTransInfo.Text = "请点击传输按钮开始传输！";
            // 
            // btnStartTrans
            // 
            this.btnStartTrans.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStartTrans.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnStartTrans.Location = new System.Drawing.Point(43, 128);
            this.btnStartTrans.Name = "btnStartTrans";
            this.btnStartTrans.Size = new System.Drawing.Size(82, 30);
            this.btnStartTrans.TabIndex = 2;
            this.btnStartTrans.Text = "传 输";
            this.btnStartTrans.UseVisualStyleBackColor = true;
            this.btnStartTrans.Click += new System.EventHandler(this.btnStartTrans_Click);
            // 
            // tabCntrlData
            // 
            this.tabCntrlData.Controls.Add(this.tabPageTransfer);
            this.tabCntrlData.Controls.Add(this.tabPageBinData);
            this.tabCntrlData.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabCntrlData.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tabCntrlData.Location = new System.Drawing.Point(0, 0);
            this.tabCntrlData.Name = "tabCntrlData";
            this.tabCntrlData.SelectedIndex = 0;
            this.tabCntrlData.Size = new System.Drawing.Size(295, 124);
            this.tabCntrlData.TabIndex = 4;
            // 
            // tabPageTransfer
            // 
            this.tabPageTransfer.BackColor = System.Drawing.Color.Transparent;
            this.tabPageTransfer.Font = new System.Drawing.Font("黑体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tabPageTransfer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tabPageTransfer.Location = new System.Drawing.Point(4, 22);
            this.tabPageTransfer.Name = "tabPageTransfer";
            this.tabPageTransfer.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTransfer.Size = new System.Drawing.Size(287, 98);
            this.tabPageTransfer.TabIndex = 0;
            this.tabPageTransfer.Text = "钢筋数据";
            this.tabPageTransfer.UseVisualStyleBackColor = true;
            // 
            // tabPageBinData
            // 
            this.tabPageBinData.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tabPageBinData.Location = new System.Drawing.Point(4, 22);
            this.tabPageBinData.Name = "tabPageBinData";
            this.tabPageBinData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageBinData.Size = new System.Drawing.Size(287, 98);
            this.tabPageBinData.TabIndex = 1;
            this.tabPageBinData.Text = "原始数据";
            this.tabPageBinData.UseVisualStyleBackColor = true;
            // 
            // DataTransfer
            // 
            this.AcceptButton = this.btnStartTrans;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(295, 170);
            this.Controls.Add(this.labTransInfo);
            this.Controls.Add(this.tabCntrlData);
            this.Controls.Add(this.btnStartTrans);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataTransfer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "自动导入数据";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DataTransfer_FormClosed);
            this.Load += new System.EventHandler(this.DataTransfer_Load);
            this.tabCntrlData.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label labTransInfo;
        private System.Windows.Forms.Button btnStartTrans;
        private System.Windows.Forms.TabControl tabCntrlData;
        private System.Windows.Forms.TabPage tabPageTransfer;
        private System.Windows.Forms.TabPage tabPageBinData;
    }
}
