namespace UDP_SEARCH
{
    partial class Usearch_Form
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Usearch_Form));
            this.label1 = new System.Windows.Forms.Label();
            this.EthInterface_CB = new System.Windows.Forms.ComboBox();
            this.USearch_DGV = new System.Windows.Forms.DataGridView();
            this.U_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_Alias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_Mask = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_GW = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_MAC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_DHCP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_VER = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.U_SDCARD = new System.Windows.Forms.DataGridViewImageColumn();
            this.U_BATT = new System.Windows.Forms.DataGridViewImageColumn();
            this.Usearch_Btn = new System.Windows.Forms.Button();
            this.BackgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.DevTotalCnt_LB = new System.Windows.Forms.Label();
            this.UNET_Btn = new System.Windows.Forms.Button();
            this.UCFG_Btn = new System.Windows.Forms.Button();
            this.RST_Btn = new System.Windows.Forms.Button();
            this.FACTORY_Btn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.USearch_DGV)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "Network Card";
            // 
            // EthInterface_CB
            // 
            this.EthInterface_CB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.EthInterface_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EthInterface_CB.Font = new System.Drawing.Font("微軟正黑體", 9.75F);
            this.EthInterface_CB.FormattingEnabled = true;
            this.EthInterface_CB.Location = new System.Drawing.Point(80, 4);
            this.EthInterface_CB.Name = "EthInterface_CB";
            this.EthInterface_CB.Size = new System.Drawing.Size(723, 25);
            this.EthInterface_CB.TabIndex = 101;
            // 
            // USearch_DGV
            // 
            this.USearch_DGV.AllowUserToAddRows = false;
            this.USearch_DGV.AllowUserToDeleteRows = false;
            this.USearch_DGV.AllowUserToResizeRows = false;
            this.USearch_DGV.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.USearch_DGV.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.USearch_DGV.BackgroundColor = System.Drawing.SystemColors.Window;
            this.USearch_DGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.USearch_DGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.U_Name,
            this.U_Alias,
            this.U_IP,
            this.U_Mask,
            this.U_GW,
            this.U_MAC,
            this.U_DHCP,
            this.U_VER,
            this.U_SDCARD,
            this.U_BATT});
            this.USearch_DGV.Location = new System.Drawing.Point(5, 98);
            this.USearch_DGV.MultiSelect = false;
            this.USearch_DGV.Name = "USearch_DGV";
            this.USearch_DGV.ReadOnly = true;
            this.USearch_DGV.RowHeadersVisible = false;
            this.USearch_DGV.RowTemplate.Height = 24;
            this.USearch_DGV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.USearch_DGV.Size = new System.Drawing.Size(798, 340);
            this.USearch_DGV.TabIndex = 102;
            this.USearch_DGV.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.USearch_DGV_CellContentDoubleClick);
            this.USearch_DGV.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.USearch_DGV_CellDoubleClick);
            // 
            // U_Name
            // 
            this.U_Name.HeaderText = "Name";
            this.U_Name.MinimumWidth = 95;
            this.U_Name.Name = "U_Name";
            this.U_Name.ReadOnly = true;
            this.U_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_Name.ToolTipText = "Double Click to open \"\"Network Settings window\"\"!";
            // 
            // U_Alias
            // 
            this.U_Alias.HeaderText = "Alias";
            this.U_Alias.MinimumWidth = 130;
            this.U_Alias.Name = "U_Alias";
            this.U_Alias.ReadOnly = true;
            this.U_Alias.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_Alias.ToolTipText = "Double Click to open \"\"Network Settings window\"\"!";
            // 
            // U_IP
            // 
            this.U_IP.HeaderText = "IP";
            this.U_IP.MinimumWidth = 90;
            this.U_IP.Name = "U_IP";
            this.U_IP.ReadOnly = true;
            this.U_IP.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_IP.ToolTipText = "Double Click to open \"\"Network Settings window\"\"!";
            // 
            // U_Mask
            // 
            this.U_Mask.HeaderText = "Mask";
            this.U_Mask.MinimumWidth = 90;
            this.U_Mask.Name = "U_Mask";
            this.U_Mask.ReadOnly = true;
            this.U_Mask.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_Mask.ToolTipText = "Double Click to open \"\"Network Settings window\"\"!";
            // 
            // U_GW
            // 
            this.U_GW.HeaderText = "Gateway";
            this.U_GW.MinimumWidth = 90;
            this.U_GW.Name = "U_GW";
            this.U_GW.ReadOnly = true;
            this.U_GW.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_GW.ToolTipText = "Double Click to open \"\"Network Settings window\"\"!";
            // 
            // U_MAC
            // 
            this.U_MAC.HeaderText = "MAC";
            this.U_MAC.MinimumWidth = 110;
            this.U_MAC.Name = "U_MAC";
            this.U_MAC.ReadOnly = true;
            this.U_MAC.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.U_MAC.ToolTipText = "Double Click to open \"\"Network Settings window\"\"!";
            // 
            // U_DHCP
            // 
            this.U_DHCP.HeaderText = "DHCP";
            this.U_DHCP.MinimumWidth = 40;
            this.U_DHCP.Name = "U_DHCP";
            this.U_DHCP.ReadOnly = true;
            this.U_DHCP.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // U_VER
            // 
            this.U_VER.HeaderText = "VER";
            this.U_VER.MinimumWidth = 40;
            this.U_VER.Name = "U_VER";
            this.U_VER.ReadOnly = true;
            this.U_VER.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // U_SDCARD
            // 
            this.U_SDCARD.HeaderText = "SD card";
            this.U_SDCARD.MinimumWidth = 50;
            this.U_SDCARD.Name = "U_SDCARD";
            this.U_SDCARD.ReadOnly = true;
            this.U_SDCARD.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.U_SDCARD.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // U_BATT
            // 
            this.U_BATT.HeaderText = "Merury Batt.";
            this.U_BATT.MinimumWidth = 50;
            this.U_BATT.Name = "U_BATT";
            this.U_BATT.ReadOnly = true;
            this.U_BATT.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.U_BATT.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Usearch_Btn
            // 
            this.Usearch_Btn.Location = new System.Drawing.Point(5, 35);
            this.Usearch_Btn.Name = "Usearch_Btn";
            this.Usearch_Btn.Size = new System.Drawing.Size(97, 35);
            this.Usearch_Btn.TabIndex = 103;
            this.Usearch_Btn.Text = "Search";
            this.Usearch_Btn.UseVisualStyleBackColor = true;
            this.Usearch_Btn.Click += new System.EventHandler(this.Usearch_Btn_Click);
            // 
            // BackgroundWorker1
            // 
            this.BackgroundWorker1.WorkerSupportsCancellation = true;
            this.BackgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker1_DoWork);
            this.BackgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker1_RunWorkerCompleted);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(106, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(24, 12);
            this.label2.TabIndex = 104;
            this.label2.Text = "N/A";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 12);
            this.label3.TabIndex = 105;
            this.label3.Text = "Count:";
            // 
            // DevTotalCnt_LB
            // 
            this.DevTotalCnt_LB.AutoSize = true;
            this.DevTotalCnt_LB.Font = new System.Drawing.Font("新細明體", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.DevTotalCnt_LB.ForeColor = System.Drawing.Color.Blue;
            this.DevTotalCnt_LB.Location = new System.Drawing.Point(41, 76);
            this.DevTotalCnt_LB.Name = "DevTotalCnt_LB";
            this.DevTotalCnt_LB.Size = new System.Drawing.Size(14, 13);
            this.DevTotalCnt_LB.TabIndex = 106;
            this.DevTotalCnt_LB.Text = "0";
            // 
            // UNET_Btn
            // 
            this.UNET_Btn.Enabled = false;
            this.UNET_Btn.Location = new System.Drawing.Point(108, 35);
            this.UNET_Btn.Name = "UNET_Btn";
            this.UNET_Btn.Size = new System.Drawing.Size(97, 35);
            this.UNET_Btn.TabIndex = 103;
            this.UNET_Btn.Text = "Network Settings";
            this.UNET_Btn.UseVisualStyleBackColor = true;
            this.UNET_Btn.Click += new System.EventHandler(this.UNET_Btn_Click);
            // 
            // UCFG_Btn
            // 
            this.UCFG_Btn.Enabled = false;
            this.UCFG_Btn.Location = new System.Drawing.Point(211, 35);
            this.UCFG_Btn.Name = "UCFG_Btn";
            this.UCFG_Btn.Size = new System.Drawing.Size(97, 35);
            this.UCFG_Btn.TabIndex = 107;
            this.UCFG_Btn.Text = "Configurations";
            this.UCFG_Btn.UseVisualStyleBackColor = true;
            this.UCFG_Btn.Click += new System.EventHandler(this.UCFG_Btn_Click);
            // 
            // RST_Btn
            // 
            this.RST_Btn.Enabled = false;
            this.RST_Btn.Location = new System.Drawing.Point(352, 35);
            this.RST_Btn.Name = "RST_Btn";
            this.RST_Btn.Size = new System.Drawing.Size(97, 35);
            this.RST_Btn.TabIndex = 108;
            this.RST_Btn.Text = "Reboot";
            this.RST_Btn.UseVisualStyleBackColor = true;
            this.RST_Btn.Click += new System.EventHandler(this.RST_Btn_Click);
            // 
            // FACTORY_Btn
            // 
            this.FACTORY_Btn.Enabled = false;
            this.FACTORY_Btn.Location = new System.Drawing.Point(455, 35);
            this.FACTORY_Btn.Name = "FACTORY_Btn";
            this.FACTORY_Btn.Size = new System.Drawing.Size(97, 35);
            this.FACTORY_Btn.TabIndex = 108;
            this.FACTORY_Btn.Text = "FactorySettings";
            this.FACTORY_Btn.UseVisualStyleBackColor = true;
            this.FACTORY_Btn.Click += new System.EventHandler(this.FACTORY_Btn_Click);
            // 
            // Usearch_Form
            // 
            this.AcceptButton = this.Usearch_Btn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(809, 443);
            this.Controls.Add(this.FACTORY_Btn);
            this.Controls.Add(this.RST_Btn);
            this.Controls.Add(this.UCFG_Btn);
            this.Controls.Add(this.DevTotalCnt_LB);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.UNET_Btn);
            this.Controls.Add(this.Usearch_Btn);
            this.Controls.Add(this.USearch_DGV);
            this.Controls.Add(this.EthInterface_CB);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Usearch_Form";
            this.Text = "Device Search Tool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Usearch_Form_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.USearch_DGV)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox EthInterface_CB;
        private System.Windows.Forms.DataGridView USearch_DGV;
        private System.Windows.Forms.Button Usearch_Btn;
        private System.ComponentModel.BackgroundWorker BackgroundWorker1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label DevTotalCnt_LB;
        private System.Windows.Forms.Button UNET_Btn;
        private System.Windows.Forms.Button UCFG_Btn;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_Alias;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_IP;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_Mask;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_GW;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_MAC;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_DHCP;
        private System.Windows.Forms.DataGridViewTextBoxColumn U_VER;
        private System.Windows.Forms.DataGridViewImageColumn U_SDCARD;
        private System.Windows.Forms.DataGridViewImageColumn U_BATT;
        private System.Windows.Forms.Button RST_Btn;
        private System.Windows.Forms.Button FACTORY_Btn;
    }
}
