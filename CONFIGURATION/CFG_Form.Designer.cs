namespace CONFIGURATION
{
    partial class CFG_Form
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.IPAddress_textBox = new System.Windows.Forms.TextBox();
            this.Conn_BTN = new System.Windows.Forms.Button();
            this.DisConn_BTN = new System.Windows.Forms.Button();
            this.RTC_BTN = new System.Windows.Forms.Button();
            this.Usearch_BTN = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.DAQ_tabPg = new System.Windows.Forms.TabPage();
            this.label12 = new System.Windows.Forms.Label();
            this.TriggerMode_CB = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.PUSHSRATE_CB = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.PUSHACQ_NUMUPDN = new System.Windows.Forms.NumericUpDown();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.DISRATE_CB = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.DI_NUMUPDN = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.SENSITIVITY_CH_1_NUMUPDN = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.SENSITIVITY_CH_2_NUMUPDN = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.SENSITIVITY_CH_3_NUMUPDN = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.SENSITIVITY_CH_4_NUMUPDN = new System.Windows.Forms.NumericUpDown();
            this.panel3 = new System.Windows.Forms.Panel();
            this.LDEV_BTN = new System.Windows.Forms.Button();
            this.SDEV_BTN = new System.Windows.Forms.Button();
            this.LFILE_BTN = new System.Windows.Forms.Button();
            this.SFILE_BTN = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.START_DTPICK = new System.Windows.Forms.DateTimePicker();
            this.label17 = new System.Windows.Forms.Label();
            this.SCHSRATE_CB = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.SCHACQ_NUMUPDN = new System.Windows.Forms.NumericUpDown();
            this.SCHADD_BTN = new System.Windows.Forms.Button();
            this.SCHMOD_BTN = new System.Windows.Forms.Button();
            this.SCHDEL_BTN = new System.Windows.Forms.Button();
            this.SCH_DGV = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SD_tabPg = new System.Windows.Forms.TabPage();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label18 = new System.Windows.Forms.Label();
            this.DriveSD_CB = new System.Windows.Forms.ComboBox();
            this.DrivePATH_BTN = new System.Windows.Forms.Button();
            this.FormatSD_BTN = new System.Windows.Forms.Button();
            this.OverWriteSD_BTN = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.Used_LB = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.Total_LB = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.SDSIZE_PBAR = new System.Windows.Forms.ProgressBar();
            this.panel6 = new System.Windows.Forms.Panel();
            this.SDInfo_TreeV = new System.Windows.Forms.TreeView();
            this.SDInfo_contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Reload_toolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label24 = new System.Windows.Forms.Label();
            this.SD_XLS_CKB = new System.Windows.Forms.CheckBox();
            this.SD_CSV_CKB = new System.Windows.Forms.CheckBox();
            this.SD_TXT_CKB = new System.Windows.Forms.CheckBox();
            this.SD_AR_CKB = new System.Windows.Forms.CheckBox();
            this.SDDL_BTN = new System.Windows.Forms.Button();
            this.SDDEL_BTN = new System.Windows.Forms.Button();
            this.SDOP_BTN = new System.Windows.Forms.Button();
            this.AutoDelSD_BTN = new System.Windows.Forms.Button();
            this.label26 = new System.Windows.Forms.Label();
            this.SelFileCnt_LB = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.ConvFileCnt_LB = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.LoadSDFileList_LB = new System.Windows.Forms.Label();
            this.DL_tabPg = new System.Windows.Forms.TabPage();
            this.SDDL_ListView = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.SDDL_PBAR = new System.Windows.Forms.ProgressBar();
            this.SDDL_LB = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.RDL_BTN = new System.Windows.Forms.Button();
            this.RDLOP_BTN = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.MsgtoolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatustoolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.RDLWorker = new System.ComponentModel.BackgroundWorker();
            this.SD_LOG_Worker = new System.ComponentModel.BackgroundWorker();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.DAQ_tabPg.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PUSHACQ_NUMUPDN)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DI_NUMUPDN)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SENSITIVITY_CH_1_NUMUPDN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENSITIVITY_CH_2_NUMUPDN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENSITIVITY_CH_3_NUMUPDN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENSITIVITY_CH_4_NUMUPDN)).BeginInit();
            this.panel3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SCHACQ_NUMUPDN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SCH_DGV)).BeginInit();
            this.SD_tabPg.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SDInfo_contextMenuStrip.SuspendLayout();
            this.DL_tabPg.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.IPAddress_textBox);
            this.groupBox1.Controls.Add(this.Conn_BTN);
            this.groupBox1.Controls.Add(this.DisConn_BTN);
            this.groupBox1.Controls.Add(this.RTC_BTN);
            this.groupBox1.Controls.Add(this.Usearch_BTN);
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(876, 56);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Connection";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP Address";
            // 
            // IPAddress_textBox
            // 
            this.IPAddress_textBox.Location = new System.Drawing.Point(80, 21);
            this.IPAddress_textBox.Name = "IPAddress_textBox";
            this.IPAddress_textBox.Size = new System.Drawing.Size(130, 20);
            this.IPAddress_textBox.TabIndex = 1;
            this.IPAddress_textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.IPAddress_textBox_KeyPress);
            // 
            // Conn_BTN
            // 
            this.Conn_BTN.Location = new System.Drawing.Point(225, 17);
            this.Conn_BTN.Name = "Conn_BTN";
            this.Conn_BTN.Size = new System.Drawing.Size(100, 28);
            this.Conn_BTN.TabIndex = 2;
            this.Conn_BTN.Text = "Connect";
            this.Conn_BTN.UseVisualStyleBackColor = true;
            this.Conn_BTN.Click += new System.EventHandler(this.Conn_BTN_Click);
            // 
            // DisConn_BTN
            // 
            this.DisConn_BTN.Location = new System.Drawing.Point(331, 17);
            this.DisConn_BTN.Name = "DisConn_BTN";
            this.DisConn_BTN.Size = new System.Drawing.Size(100, 28);
            this.DisConn_BTN.TabIndex = 3;
            this.DisConn_BTN.Text = "Disconnect";
            this.DisConn_BTN.UseVisualStyleBackColor = true;
            this.DisConn_BTN.Click += new System.EventHandler(this.DisConn_BTN_Click);
            // 
            // RTC_BTN
            // 
            this.RTC_BTN.Location = new System.Drawing.Point(437, 17);
            this.RTC_BTN.Name = "RTC_BTN";
            this.RTC_BTN.Size = new System.Drawing.Size(100, 28);
            this.RTC_BTN.TabIndex = 4;
            this.RTC_BTN.Text = "Set clock";
            this.RTC_BTN.UseVisualStyleBackColor = true;
            this.RTC_BTN.Click += new System.EventHandler(this.RTC_BTN_Click);
            // 
            // Usearch_BTN
            // 
            this.Usearch_BTN.Location = new System.Drawing.Point(543, 17);
            this.Usearch_BTN.Name = "Usearch_BTN";
            this.Usearch_BTN.Size = new System.Drawing.Size(100, 28);
            this.Usearch_BTN.TabIndex = 5;
            this.Usearch_BTN.Text = "Search devices";
            this.Usearch_BTN.UseVisualStyleBackColor = true;
            this.Usearch_BTN.Click += new System.EventHandler(this.Usearch_BTN_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.DAQ_tabPg);
            this.tabControl1.Controls.Add(this.SD_tabPg);
            this.tabControl1.Controls.Add(this.DL_tabPg);
            this.tabControl1.Location = new System.Drawing.Point(12, 68);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(876, 550);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.TabControl1_SelectedIndexChanged);
            // 
            // DAQ_tabPg
            // 
            this.DAQ_tabPg.Controls.Add(this.label12);
            this.DAQ_tabPg.Controls.Add(this.TriggerMode_CB);
            this.DAQ_tabPg.Controls.Add(this.groupBox4);
            this.DAQ_tabPg.Controls.Add(this.groupBox5);
            this.DAQ_tabPg.Controls.Add(this.groupBox2);
            this.DAQ_tabPg.Controls.Add(this.panel3);
            this.DAQ_tabPg.Controls.Add(this.groupBox3);
            this.DAQ_tabPg.Location = new System.Drawing.Point(4, 22);
            this.DAQ_tabPg.Name = "DAQ_tabPg";
            this.DAQ_tabPg.Padding = new System.Windows.Forms.Padding(3);
            this.DAQ_tabPg.Size = new System.Drawing.Size(868, 524);
            this.DAQ_tabPg.TabIndex = 0;
            this.DAQ_tabPg.Text = "DAQ Settings";
            this.DAQ_tabPg.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 14);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(69, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Trigger mode";
            // 
            // TriggerMode_CB
            // 
            this.TriggerMode_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TriggerMode_CB.FormattingEnabled = true;
            this.TriggerMode_CB.Location = new System.Drawing.Point(100, 10);
            this.TriggerMode_CB.Name = "TriggerMode_CB";
            this.TriggerMode_CB.Size = new System.Drawing.Size(170, 21);
            this.TriggerMode_CB.TabIndex = 1;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.PUSHSRATE_CB);
            this.groupBox4.Controls.Add(this.label30);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.PUSHACQ_NUMUPDN);
            this.groupBox4.Location = new System.Drawing.Point(10, 40);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(270, 85);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Push Button";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 25);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(63, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Sample rate";
            // 
            // PUSHSRATE_CB
            // 
            this.PUSHSRATE_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PUSHSRATE_CB.FormattingEnabled = true;
            this.PUSHSRATE_CB.Location = new System.Drawing.Point(110, 21);
            this.PUSHSRATE_CB.Name = "PUSHSRATE_CB";
            this.PUSHSRATE_CB.Size = new System.Drawing.Size(90, 21);
            this.PUSHSRATE_CB.TabIndex = 1;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(206, 25);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(20, 13);
            this.label30.TabIndex = 2;
            this.label30.Text = "Hz";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "DAQ time (s)";
            // 
            // PUSHACQ_NUMUPDN
            // 
            this.PUSHACQ_NUMUPDN.Location = new System.Drawing.Point(110, 51);
            this.PUSHACQ_NUMUPDN.Name = "PUSHACQ_NUMUPDN";
            this.PUSHACQ_NUMUPDN.Size = new System.Drawing.Size(90, 20);
            this.PUSHACQ_NUMUPDN.TabIndex = 4;
            this.PUSHACQ_NUMUPDN.Enter += new System.EventHandler(this.PUSHACQ_NUMUPDN_Enter);
            this.PUSHACQ_NUMUPDN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PUSHACQ_NUMUPDN_KeyPress);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.DISRATE_CB);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.DI_NUMUPDN);
            this.groupBox5.Location = new System.Drawing.Point(10, 135);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(270, 85);
            this.groupBox5.TabIndex = 3;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Digital Input";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Sample rate";
            // 
            // DISRATE_CB
            // 
            this.DISRATE_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DISRATE_CB.FormattingEnabled = true;
            this.DISRATE_CB.Location = new System.Drawing.Point(110, 21);
            this.DISRATE_CB.Name = "DISRATE_CB";
            this.DISRATE_CB.Size = new System.Drawing.Size(90, 21);
            this.DISRATE_CB.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(206, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Hz";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 55);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(70, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "DAQ time (s)";
            // 
            // DI_NUMUPDN
            // 
            this.DI_NUMUPDN.Location = new System.Drawing.Point(110, 51);
            this.DI_NUMUPDN.Name = "DI_NUMUPDN";
            this.DI_NUMUPDN.Size = new System.Drawing.Size(90, 20);
            this.DI_NUMUPDN.TabIndex = 4;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.SENSITIVITY_CH_1_NUMUPDN);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.SENSITIVITY_CH_2_NUMUPDN);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.SENSITIVITY_CH_3_NUMUPDN);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.SENSITIVITY_CH_4_NUMUPDN);
            this.groupBox2.Location = new System.Drawing.Point(10, 230);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(270, 145);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Sensitivity";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(10, 25);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(31, 13);
            this.label20.TabIndex = 0;
            this.label20.Text = "CH 1";
            // 
            // SENSITIVITY_CH_1_NUMUPDN
            // 
            this.SENSITIVITY_CH_1_NUMUPDN.Location = new System.Drawing.Point(110, 21);
            this.SENSITIVITY_CH_1_NUMUPDN.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SENSITIVITY_CH_1_NUMUPDN.Name = "SENSITIVITY_CH_1_NUMUPDN";
            this.SENSITIVITY_CH_1_NUMUPDN.Size = new System.Drawing.Size(90, 20);
            this.SENSITIVITY_CH_1_NUMUPDN.TabIndex = 1;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 55);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(31, 13);
            this.label10.TabIndex = 2;
            this.label10.Text = "CH 2";
            // 
            // SENSITIVITY_CH_2_NUMUPDN
            // 
            this.SENSITIVITY_CH_2_NUMUPDN.Location = new System.Drawing.Point(110, 51);
            this.SENSITIVITY_CH_2_NUMUPDN.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SENSITIVITY_CH_2_NUMUPDN.Name = "SENSITIVITY_CH_2_NUMUPDN";
            this.SENSITIVITY_CH_2_NUMUPDN.Size = new System.Drawing.Size(90, 20);
            this.SENSITIVITY_CH_2_NUMUPDN.TabIndex = 3;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 85);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(31, 13);
            this.label11.TabIndex = 4;
            this.label11.Text = "CH 3";
            // 
            // SENSITIVITY_CH_3_NUMUPDN
            // 
            this.SENSITIVITY_CH_3_NUMUPDN.Location = new System.Drawing.Point(110, 81);
            this.SENSITIVITY_CH_3_NUMUPDN.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SENSITIVITY_CH_3_NUMUPDN.Name = "SENSITIVITY_CH_3_NUMUPDN";
            this.SENSITIVITY_CH_3_NUMUPDN.Size = new System.Drawing.Size(90, 20);
            this.SENSITIVITY_CH_3_NUMUPDN.TabIndex = 5;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(10, 115);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(31, 13);
            this.label21.TabIndex = 6;
            this.label21.Text = "CH 4";
            // 
            // SENSITIVITY_CH_4_NUMUPDN
            // 
            this.SENSITIVITY_CH_4_NUMUPDN.Location = new System.Drawing.Point(110, 111);
            this.SENSITIVITY_CH_4_NUMUPDN.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.SENSITIVITY_CH_4_NUMUPDN.Name = "SENSITIVITY_CH_4_NUMUPDN";
            this.SENSITIVITY_CH_4_NUMUPDN.Size = new System.Drawing.Size(90, 20);
            this.SENSITIVITY_CH_4_NUMUPDN.TabIndex = 7;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.LDEV_BTN);
            this.panel3.Controls.Add(this.SDEV_BTN);
            this.panel3.Controls.Add(this.LFILE_BTN);
            this.panel3.Controls.Add(this.SFILE_BTN);
            this.panel3.Location = new System.Drawing.Point(10, 390);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(270, 100);
            this.panel3.TabIndex = 5;
            // 
            // LDEV_BTN
            // 
            this.LDEV_BTN.Location = new System.Drawing.Point(0, 0);
            this.LDEV_BTN.Name = "LDEV_BTN";
            this.LDEV_BTN.Size = new System.Drawing.Size(130, 40);
            this.LDEV_BTN.TabIndex = 0;
            this.LDEV_BTN.Text = "Upload from device";
            this.LDEV_BTN.UseVisualStyleBackColor = true;
            this.LDEV_BTN.Click += new System.EventHandler(this.LDEV_BTN_Click);
            // 
            // SDEV_BTN
            // 
            this.SDEV_BTN.Location = new System.Drawing.Point(140, 0);
            this.SDEV_BTN.Name = "SDEV_BTN";
            this.SDEV_BTN.Size = new System.Drawing.Size(130, 40);
            this.SDEV_BTN.TabIndex = 1;
            this.SDEV_BTN.Text = "Download to device";
            this.SDEV_BTN.UseVisualStyleBackColor = true;
            this.SDEV_BTN.Click += new System.EventHandler(this.SDEV_BTN_Click);
            // 
            // LFILE_BTN
            // 
            this.LFILE_BTN.Location = new System.Drawing.Point(0, 50);
            this.LFILE_BTN.Name = "LFILE_BTN";
            this.LFILE_BTN.Size = new System.Drawing.Size(130, 40);
            this.LFILE_BTN.TabIndex = 2;
            this.LFILE_BTN.Text = "Load file";
            this.LFILE_BTN.UseVisualStyleBackColor = true;
            this.LFILE_BTN.Click += new System.EventHandler(this.LFILE_BTN_Click);
            // 
            // SFILE_BTN
            // 
            this.SFILE_BTN.Location = new System.Drawing.Point(140, 50);
            this.SFILE_BTN.Name = "SFILE_BTN";
            this.SFILE_BTN.Size = new System.Drawing.Size(130, 40);
            this.SFILE_BTN.TabIndex = 3;
            this.SFILE_BTN.Text = "Save file";
            this.SFILE_BTN.UseVisualStyleBackColor = true;
            this.SFILE_BTN.Click += new System.EventHandler(this.SFILE_BTN_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.START_DTPICK);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.SCHSRATE_CB);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.SCHACQ_NUMUPDN);
            this.groupBox3.Controls.Add(this.SCHADD_BTN);
            this.groupBox3.Controls.Add(this.SCHMOD_BTN);
            this.groupBox3.Controls.Add(this.SCHDEL_BTN);
            this.groupBox3.Controls.Add(this.SCH_DGV);
            this.groupBox3.Location = new System.Drawing.Point(290, 10);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(568, 505);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Schedule";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Start time";
            // 
            // START_DTPICK
            // 
            this.START_DTPICK.CustomFormat = "HH:mm";
            this.START_DTPICK.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.START_DTPICK.Location = new System.Drawing.Point(110, 21);
            this.START_DTPICK.Name = "START_DTPICK";
            this.START_DTPICK.ShowUpDown = true;
            this.START_DTPICK.Size = new System.Drawing.Size(90, 20);
            this.START_DTPICK.TabIndex = 1;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(230, 25);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(63, 13);
            this.label17.TabIndex = 2;
            this.label17.Text = "Sample rate";
            // 
            // SCHSRATE_CB
            // 
            this.SCHSRATE_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SCHSRATE_CB.FormattingEnabled = true;
            this.SCHSRATE_CB.Location = new System.Drawing.Point(320, 21);
            this.SCHSRATE_CB.Name = "SCHSRATE_CB";
            this.SCHSRATE_CB.Size = new System.Drawing.Size(90, 21);
            this.SCHSRATE_CB.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(416, 25);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(20, 13);
            this.label7.TabIndex = 4;
            this.label7.Text = "Hz";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 55);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 13);
            this.label8.TabIndex = 5;
            this.label8.Text = "DAQ time (s)";
            // 
            // SCHACQ_NUMUPDN
            // 
            this.SCHACQ_NUMUPDN.Location = new System.Drawing.Point(110, 51);
            this.SCHACQ_NUMUPDN.Name = "SCHACQ_NUMUPDN";
            this.SCHACQ_NUMUPDN.Size = new System.Drawing.Size(90, 20);
            this.SCHACQ_NUMUPDN.TabIndex = 6;
            this.SCHACQ_NUMUPDN.Enter += new System.EventHandler(this.SCHACQ_NUMUPDN_Enter);
            this.SCHACQ_NUMUPDN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SCHACQ_NUMUPDN_KeyPress);
            // 
            // SCHADD_BTN
            // 
            this.SCHADD_BTN.Location = new System.Drawing.Point(10, 85);
            this.SCHADD_BTN.Name = "SCHADD_BTN";
            this.SCHADD_BTN.Size = new System.Drawing.Size(90, 28);
            this.SCHADD_BTN.TabIndex = 7;
            this.SCHADD_BTN.Text = "Add";
            this.SCHADD_BTN.UseVisualStyleBackColor = true;
            this.SCHADD_BTN.Click += new System.EventHandler(this.SCHADD_BTN_Click);
            // 
            // SCHMOD_BTN
            // 
            this.SCHMOD_BTN.Location = new System.Drawing.Point(110, 85);
            this.SCHMOD_BTN.Name = "SCHMOD_BTN";
            this.SCHMOD_BTN.Size = new System.Drawing.Size(90, 28);
            this.SCHMOD_BTN.TabIndex = 8;
            this.SCHMOD_BTN.Text = "Modify";
            this.SCHMOD_BTN.UseVisualStyleBackColor = true;
            this.SCHMOD_BTN.Click += new System.EventHandler(this.SCHMOD_BTN_Click);
            // 
            // SCHDEL_BTN
            // 
            this.SCHDEL_BTN.Location = new System.Drawing.Point(210, 85);
            this.SCHDEL_BTN.Name = "SCHDEL_BTN";
            this.SCHDEL_BTN.Size = new System.Drawing.Size(90, 28);
            this.SCHDEL_BTN.TabIndex = 9;
            this.SCHDEL_BTN.Text = "Delete";
            this.SCHDEL_BTN.UseVisualStyleBackColor = true;
            this.SCHDEL_BTN.Click += new System.EventHandler(this.SCHDEL_BTN_Click);
            // 
            // SCH_DGV
            // 
            this.SCH_DGV.AllowUserToAddRows = false;
            this.SCH_DGV.AllowUserToDeleteRows = false;
            this.SCH_DGV.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.SCH_DGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SCH_DGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3});
            this.SCH_DGV.Location = new System.Drawing.Point(10, 120);
            this.SCH_DGV.MultiSelect = false;
            this.SCH_DGV.Name = "SCH_DGV";
            this.SCH_DGV.ReadOnly = true;
            this.SCH_DGV.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SCH_DGV.Size = new System.Drawing.Size(548, 375);
            this.SCH_DGV.TabIndex = 10;
            this.SCH_DGV.CurrentCellChanged += new System.EventHandler(this.SCH_DGV_CurrentCellChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Start time";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Sample rate (Hz)";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "DAQ time (s)";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // SD_tabPg
            // 
            this.SD_tabPg.Controls.Add(this.panel7);
            this.SD_tabPg.Controls.Add(this.panel6);
            this.SD_tabPg.Location = new System.Drawing.Point(4, 22);
            this.SD_tabPg.Name = "SD_tabPg";
            this.SD_tabPg.Padding = new System.Windows.Forms.Padding(3);
            this.SD_tabPg.Size = new System.Drawing.Size(868, 524);
            this.SD_tabPg.TabIndex = 1;
            this.SD_tabPg.Text = "Memory Card";
            this.SD_tabPg.UseVisualStyleBackColor = true;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.label18);
            this.panel7.Controls.Add(this.DriveSD_CB);
            this.panel7.Controls.Add(this.DrivePATH_BTN);
            this.panel7.Controls.Add(this.FormatSD_BTN);
            this.panel7.Controls.Add(this.OverWriteSD_BTN);
            this.panel7.Controls.Add(this.label6);
            this.panel7.Controls.Add(this.Used_LB);
            this.panel7.Controls.Add(this.label14);
            this.panel7.Controls.Add(this.label16);
            this.panel7.Controls.Add(this.Total_LB);
            this.panel7.Controls.Add(this.label25);
            this.panel7.Controls.Add(this.SDSIZE_PBAR);
            this.panel7.Location = new System.Drawing.Point(6, 6);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(856, 90);
            this.panel7.TabIndex = 0;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(4, 12);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(32, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "Drive";
            // 
            // DriveSD_CB
            // 
            this.DriveSD_CB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DriveSD_CB.FormattingEnabled = true;
            this.DriveSD_CB.Location = new System.Drawing.Point(50, 8);
            this.DriveSD_CB.Name = "DriveSD_CB";
            this.DriveSD_CB.Size = new System.Drawing.Size(200, 21);
            this.DriveSD_CB.TabIndex = 1;
            this.DriveSD_CB.SelectedIndexChanged += new System.EventHandler(this.DriveSD_CB_SelectedIndexChanged);
            // 
            // DrivePATH_BTN
            // 
            this.DrivePATH_BTN.Location = new System.Drawing.Point(260, 5);
            this.DrivePATH_BTN.Name = "DrivePATH_BTN";
            this.DrivePATH_BTN.Size = new System.Drawing.Size(100, 28);
            this.DrivePATH_BTN.TabIndex = 2;
            this.DrivePATH_BTN.Text = "Browse / Read";
            this.DrivePATH_BTN.UseVisualStyleBackColor = true;
            this.DrivePATH_BTN.Click += new System.EventHandler(this.DrivePATH_BTN_Click);
            // 
            // FormatSD_BTN
            // 
            this.FormatSD_BTN.Location = new System.Drawing.Point(580, 5);
            this.FormatSD_BTN.Name = "FormatSD_BTN";
            this.FormatSD_BTN.Size = new System.Drawing.Size(120, 34);
            this.FormatSD_BTN.TabIndex = 10;
            this.FormatSD_BTN.Text = "Format card";
            this.FormatSD_BTN.UseVisualStyleBackColor = true;
            this.FormatSD_BTN.Click += new System.EventHandler(this.FormatSD_BTN_Click);
            // 
            // OverWriteSD_BTN
            // 
            this.OverWriteSD_BTN.Location = new System.Drawing.Point(710, 5);
            this.OverWriteSD_BTN.Name = "OverWriteSD_BTN";
            this.OverWriteSD_BTN.Size = new System.Drawing.Size(130, 34);
            this.OverWriteSD_BTN.TabIndex = 11;
            this.OverWriteSD_BTN.Text = "Overwrite";
            this.OverWriteSD_BTN.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.OverWriteSD_BTN.UseVisualStyleBackColor = true;
            this.OverWriteSD_BTN.Click += new System.EventHandler(this.OverWriteSD_BTN_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 45);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Used:";
            // 
            // Used_LB
            // 
            this.Used_LB.AutoSize = true;
            this.Used_LB.Location = new System.Drawing.Point(50, 45);
            this.Used_LB.Name = "Used_LB";
            this.Used_LB.Size = new System.Drawing.Size(27, 13);
            this.Used_LB.TabIndex = 4;
            this.Used_LB.Text = "N/A";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(200, 45);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(21, 13);
            this.label14.TabIndex = 5;
            this.label14.Text = "KB";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(260, 45);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(34, 13);
            this.label16.TabIndex = 6;
            this.label16.Text = "Total:";
            // 
            // Total_LB
            // 
            this.Total_LB.AutoSize = true;
            this.Total_LB.Location = new System.Drawing.Point(300, 45);
            this.Total_LB.Name = "Total_LB";
            this.Total_LB.Size = new System.Drawing.Size(27, 13);
            this.Total_LB.TabIndex = 7;
            this.Total_LB.Text = "N/A";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(420, 45);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(21, 13);
            this.label25.TabIndex = 8;
            this.label25.Text = "KB";
            // 
            // SDSIZE_PBAR
            // 
            this.SDSIZE_PBAR.Location = new System.Drawing.Point(4, 66);
            this.SDSIZE_PBAR.Name = "SDSIZE_PBAR";
            this.SDSIZE_PBAR.Size = new System.Drawing.Size(556, 16);
            this.SDSIZE_PBAR.TabIndex = 9;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.SDInfo_TreeV);
            this.panel6.Controls.Add(this.label24);
            this.panel6.Controls.Add(this.SD_XLS_CKB);
            this.panel6.Controls.Add(this.SD_CSV_CKB);
            this.panel6.Controls.Add(this.SD_TXT_CKB);
            this.panel6.Controls.Add(this.SD_AR_CKB);
            this.panel6.Controls.Add(this.SDDL_BTN);
            this.panel6.Controls.Add(this.SDDEL_BTN);
            this.panel6.Controls.Add(this.SDOP_BTN);
            this.panel6.Controls.Add(this.AutoDelSD_BTN);
            this.panel6.Controls.Add(this.label26);
            this.panel6.Controls.Add(this.SelFileCnt_LB);
            this.panel6.Controls.Add(this.label23);
            this.panel6.Controls.Add(this.ConvFileCnt_LB);
            this.panel6.Controls.Add(this.label29);
            this.panel6.Controls.Add(this.LoadSDFileList_LB);
            this.panel6.Location = new System.Drawing.Point(6, 100);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(856, 418);
            this.panel6.TabIndex = 1;
            // 
            // SDInfo_TreeV
            // 
            this.SDInfo_TreeV.CheckBoxes = true;
            this.SDInfo_TreeV.ContextMenuStrip = this.SDInfo_contextMenuStrip;
            this.SDInfo_TreeV.Location = new System.Drawing.Point(4, 0);
            this.SDInfo_TreeV.Name = "SDInfo_TreeV";
            this.SDInfo_TreeV.Size = new System.Drawing.Size(556, 414);
            this.SDInfo_TreeV.TabIndex = 0;
            this.SDInfo_TreeV.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.SDInfo_TreeV_AfterCheck);
            this.SDInfo_TreeV.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.SDInfo_TreeV_NodeMouseClick);
            // 
            // SDInfo_contextMenuStrip
            // 
            this.SDInfo_contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Reload_toolStripMenuItem});
            this.SDInfo_contextMenuStrip.Name = "SDInfo_contextMenuStrip";
            this.SDInfo_contextMenuStrip.Size = new System.Drawing.Size(111, 26);
            // 
            // Reload_toolStripMenuItem
            // 
            this.Reload_toolStripMenuItem.Name = "Reload_toolStripMenuItem";
            this.Reload_toolStripMenuItem.Size = new System.Drawing.Size(110, 22);
            this.Reload_toolStripMenuItem.Text = "Reload";
            this.Reload_toolStripMenuItem.Click += new System.EventHandler(this.Reload_toolStripMenuItem_Click);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(574, 4);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(60, 13);
            this.label24.TabIndex = 1;
            this.label24.Text = "Convert to:";
            // 
            // SD_XLS_CKB
            // 
            this.SD_XLS_CKB.AutoSize = true;
            this.SD_XLS_CKB.Location = new System.Drawing.Point(574, 24);
            this.SD_XLS_CKB.Name = "SD_XLS_CKB";
            this.SD_XLS_CKB.Size = new System.Drawing.Size(46, 17);
            this.SD_XLS_CKB.TabIndex = 2;
            this.SD_XLS_CKB.Text = "XLS";
            this.SD_XLS_CKB.UseVisualStyleBackColor = true;
            // 
            // SD_CSV_CKB
            // 
            this.SD_CSV_CKB.AutoSize = true;
            this.SD_CSV_CKB.Location = new System.Drawing.Point(639, 24);
            this.SD_CSV_CKB.Name = "SD_CSV_CKB";
            this.SD_CSV_CKB.Size = new System.Drawing.Size(47, 17);
            this.SD_CSV_CKB.TabIndex = 3;
            this.SD_CSV_CKB.Text = "CSV";
            this.SD_CSV_CKB.UseVisualStyleBackColor = true;
            // 
            // SD_TXT_CKB
            // 
            this.SD_TXT_CKB.AutoSize = true;
            this.SD_TXT_CKB.Location = new System.Drawing.Point(704, 24);
            this.SD_TXT_CKB.Name = "SD_TXT_CKB";
            this.SD_TXT_CKB.Size = new System.Drawing.Size(47, 17);
            this.SD_TXT_CKB.TabIndex = 4;
            this.SD_TXT_CKB.Text = "TXT";
            this.SD_TXT_CKB.UseVisualStyleBackColor = true;
            // 
            // SD_AR_CKB
            // 
            this.SD_AR_CKB.AutoSize = true;
            this.SD_AR_CKB.Location = new System.Drawing.Point(769, 24);
            this.SD_AR_CKB.Name = "SD_AR_CKB";
            this.SD_AR_CKB.Size = new System.Drawing.Size(41, 17);
            this.SD_AR_CKB.TabIndex = 5;
            this.SD_AR_CKB.Text = "AR";
            this.SD_AR_CKB.UseVisualStyleBackColor = true;
            // 
            // SDDL_BTN
            // 
            this.SDDL_BTN.Location = new System.Drawing.Point(574, 55);
            this.SDDL_BTN.Name = "SDDL_BTN";
            this.SDDL_BTN.Size = new System.Drawing.Size(130, 34);
            this.SDDL_BTN.TabIndex = 6;
            this.SDDL_BTN.Text = "Convert";
            this.SDDL_BTN.UseVisualStyleBackColor = true;
            this.SDDL_BTN.Click += new System.EventHandler(this.SDDL_BTN_Click);
            // 
            // SDDEL_BTN
            // 
            this.SDDEL_BTN.Location = new System.Drawing.Point(714, 55);
            this.SDDEL_BTN.Name = "SDDEL_BTN";
            this.SDDEL_BTN.Size = new System.Drawing.Size(130, 34);
            this.SDDEL_BTN.TabIndex = 7;
            this.SDDEL_BTN.Text = "Delete";
            this.SDDEL_BTN.UseVisualStyleBackColor = true;
            this.SDDEL_BTN.Click += new System.EventHandler(this.SDDEL_BTN_Click);
            // 
            // SDOP_BTN
            // 
            this.SDOP_BTN.Location = new System.Drawing.Point(574, 99);
            this.SDOP_BTN.Name = "SDOP_BTN";
            this.SDOP_BTN.Size = new System.Drawing.Size(130, 34);
            this.SDOP_BTN.TabIndex = 8;
            this.SDOP_BTN.Text = "Open folder";
            this.SDOP_BTN.UseVisualStyleBackColor = true;
            this.SDOP_BTN.Click += new System.EventHandler(this.SDOP_BTN_Click);
            // 
            // AutoDelSD_BTN
            // 
            this.AutoDelSD_BTN.Location = new System.Drawing.Point(714, 99);
            this.AutoDelSD_BTN.Name = "AutoDelSD_BTN";
            this.AutoDelSD_BTN.Size = new System.Drawing.Size(130, 34);
            this.AutoDelSD_BTN.TabIndex = 9;
            this.AutoDelSD_BTN.Text = "Auto delete";
            this.AutoDelSD_BTN.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.AutoDelSD_BTN.UseVisualStyleBackColor = true;
            this.AutoDelSD_BTN.Click += new System.EventHandler(this.AutoDelSD_BTN_Click);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(574, 150);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(76, 13);
            this.label26.TabIndex = 10;
            this.label26.Text = "Selected files:";
            // 
            // SelFileCnt_LB
            // 
            this.SelFileCnt_LB.AutoSize = true;
            this.SelFileCnt_LB.Location = new System.Drawing.Point(670, 150);
            this.SelFileCnt_LB.Name = "SelFileCnt_LB";
            this.SelFileCnt_LB.Size = new System.Drawing.Size(13, 13);
            this.SelFileCnt_LB.TabIndex = 11;
            this.SelFileCnt_LB.Text = "0";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(574, 175);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(83, 13);
            this.label23.TabIndex = 12;
            this.label23.Text = "Converted files:";
            // 
            // ConvFileCnt_LB
            // 
            this.ConvFileCnt_LB.AutoSize = true;
            this.ConvFileCnt_LB.Location = new System.Drawing.Point(670, 175);
            this.ConvFileCnt_LB.Name = "ConvFileCnt_LB";
            this.ConvFileCnt_LB.Size = new System.Drawing.Size(13, 13);
            this.ConvFileCnt_LB.TabIndex = 13;
            this.ConvFileCnt_LB.Text = "0";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(574, 200);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(67, 13);
            this.label29.TabIndex = 14;
            this.label29.Text = "Listed files:";
            // 
            // LoadSDFileList_LB
            // 
            this.LoadSDFileList_LB.AutoSize = true;
            this.LoadSDFileList_LB.Location = new System.Drawing.Point(670, 200);
            this.LoadSDFileList_LB.Name = "LoadSDFileList_LB";
            this.LoadSDFileList_LB.Size = new System.Drawing.Size(24, 13);
            this.LoadSDFileList_LB.TabIndex = 15;
            this.LoadSDFileList_LB.Text = "0/0";
            // 
            // DL_tabPg
            // 
            this.DL_tabPg.Controls.Add(this.SDDL_ListView);
            this.DL_tabPg.Controls.Add(this.SDDL_PBAR);
            this.DL_tabPg.Controls.Add(this.SDDL_LB);
            this.DL_tabPg.Controls.Add(this.label33);
            this.DL_tabPg.Controls.Add(this.label31);
            this.DL_tabPg.Controls.Add(this.label34);
            this.DL_tabPg.Controls.Add(this.label32);
            this.DL_tabPg.Controls.Add(this.label27);
            this.DL_tabPg.Controls.Add(this.RDL_BTN);
            this.DL_tabPg.Controls.Add(this.RDLOP_BTN);
            this.DL_tabPg.Location = new System.Drawing.Point(4, 22);
            this.DL_tabPg.Name = "DL_tabPg";
            this.DL_tabPg.Padding = new System.Windows.Forms.Padding(3);
            this.DL_tabPg.Size = new System.Drawing.Size(868, 524);
            this.DL_tabPg.TabIndex = 2;
            this.DL_tabPg.Text = "Download";
            this.DL_tabPg.UseVisualStyleBackColor = true;
            // 
            // SDDL_ListView
            // 
            this.SDDL_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.SDDL_ListView.FullRowSelect = true;
            this.SDDL_ListView.GridLines = true;
            this.SDDL_ListView.Location = new System.Drawing.Point(6, 6);
            this.SDDL_ListView.Name = "SDDL_ListView";
            this.SDDL_ListView.Size = new System.Drawing.Size(856, 420);
            this.SDDL_ListView.TabIndex = 0;
            this.SDDL_ListView.UseCompatibleStateImageBehavior = false;
            this.SDDL_ListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "No.";
            this.columnHeader3.Width = 50;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "File";
            this.columnHeader4.Width = 600;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Status";
            this.columnHeader5.Width = 180;
            // 
            // SDDL_PBAR
            // 
            this.SDDL_PBAR.Location = new System.Drawing.Point(6, 436);
            this.SDDL_PBAR.Name = "SDDL_PBAR";
            this.SDDL_PBAR.Size = new System.Drawing.Size(560, 20);
            this.SDDL_PBAR.TabIndex = 1;
            // 
            // SDDL_LB
            // 
            this.SDDL_LB.AutoSize = true;
            this.SDDL_LB.Location = new System.Drawing.Point(574, 440);
            this.SDDL_LB.Name = "SDDL_LB";
            this.SDDL_LB.Size = new System.Drawing.Size(36, 13);
            this.SDDL_LB.TabIndex = 2;
            this.SDDL_LB.Text = "0.00%";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(6, 470);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(63, 13);
            this.label33.TabIndex = 3;
            this.label33.Text = "Downloaded:";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(90, 470);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(13, 13);
            this.label31.TabIndex = 4;
            this.label31.Text = "0";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(120, 470);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(16, 13);
            this.label34.TabIndex = 5;
            this.label34.Text = "of";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(145, 470);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(13, 13);
            this.label32.TabIndex = 6;
            this.label32.Text = "0";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(6, 495);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(38, 13);
            this.label27.TabIndex = 7;
            this.label27.Text = "Ready";
            // 
            // RDL_BTN
            // 
            this.RDL_BTN.Location = new System.Drawing.Point(622, 466);
            this.RDL_BTN.Name = "RDL_BTN";
            this.RDL_BTN.Size = new System.Drawing.Size(115, 34);
            this.RDL_BTN.TabIndex = 8;
            this.RDL_BTN.Text = "Download";
            this.RDL_BTN.UseVisualStyleBackColor = true;
            this.RDL_BTN.Click += new System.EventHandler(this.RDL_BTN_Click);
            // 
            // RDLOP_BTN
            // 
            this.RDLOP_BTN.Location = new System.Drawing.Point(747, 466);
            this.RDLOP_BTN.Name = "RDLOP_BTN";
            this.RDLOP_BTN.Size = new System.Drawing.Size(115, 34);
            this.RDLOP_BTN.TabIndex = 9;
            this.RDLOP_BTN.Text = "Open folder";
            this.RDLOP_BTN.UseVisualStyleBackColor = true;
            this.RDLOP_BTN.Click += new System.EventHandler(this.RDLOP_BTN_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MsgtoolStripStatusLabel,
            this.StatustoolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 628);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(900, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // MsgtoolStripStatusLabel
            // 
            this.MsgtoolStripStatusLabel.Name = "MsgtoolStripStatusLabel";
            this.MsgtoolStripStatusLabel.Size = new System.Drawing.Size(785, 17);
            this.MsgtoolStripStatusLabel.Spring = true;
            this.MsgtoolStripStatusLabel.Text = "Message";
            this.MsgtoolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StatustoolStripStatusLabel
            // 
            this.StatustoolStripStatusLabel.Name = "StatustoolStripStatusLabel";
            this.StatustoolStripStatusLabel.Size = new System.Drawing.Size(100, 17);
            this.StatustoolStripStatusLabel.Text = "Status";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 200;
            this.timer2.Tick += new System.EventHandler(this.Timer2_Tick);
            // 
            // RDLWorker
            // 
            this.RDLWorker.WorkerSupportsCancellation = true;
            this.RDLWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RDLWorker_DoWork);
            this.RDLWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.RDLWorker_RunWorkerCompleted);
            // 
            // SD_LOG_Worker
            // 
            this.SD_LOG_Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SD_LOG_Worker_DoWork);
            // 
            // CFG_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 650);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CFG_Form";
            this.Text = "Configuration Tool";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.DAQ_tabPg.ResumeLayout(false);
            this.DAQ_tabPg.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PUSHACQ_NUMUPDN)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DI_NUMUPDN)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SENSITIVITY_CH_1_NUMUPDN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENSITIVITY_CH_2_NUMUPDN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENSITIVITY_CH_3_NUMUPDN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SENSITIVITY_CH_4_NUMUPDN)).EndInit();
            this.panel3.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SCHACQ_NUMUPDN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SCH_DGV)).EndInit();
            this.SD_tabPg.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.SDInfo_contextMenuStrip.ResumeLayout(false);
            this.DL_tabPg.ResumeLayout(false);
            this.DL_tabPg.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
