/*
 * Windows Forms configuration window for a networked acquisition device. It checks a typed IP
 * address, opens a connection through the ARCONN library, then queries the device. It reads
 * battery, SD card, acquisition state, channel count, LSB, MAC address and model name, and uses
 * them to decide which tabs, controls and sample rates to offer. The handlers share connection
 * state in fields, chiefly apisock, ChCnt, BuiltinRTC and the SD and RDL helper objects, so the
 * connect handler must fill them before the UI setup that reads them. Status text reaches the
 * status strip through Set_Thread_UI, which posts to the UI thread. A second path frames commands
 * with a PacketHeader and moves them over apisock with polling send and receive helpers.
 */
using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using ARLIB;
using Excel = Microsoft.Office.Interop.Excel;

namespace CONFIGURATION
{
    public partial class CFG_Form : Form
    {
        private IPAddress tcpRemoteIPAddress;
        private IPEndPoint tcpRemoteEndPoint;
        /// <summary>
        /// tcpsock is the raw socket opened by ConnectModule. apisock is the handle returned by
        /// ARCONN.AR_Connection_Create; it is used by every library call and by Sock_send and
        /// Sock_recv.
        /// </summary>
        private Socket tcpsock = null;
        private Socket apisock = null;

        /// <summary>
        /// Built once in UserInit and shown as the window title. A successful connect appends the
        /// device name to the title, and disconnect puts back this plain text.
        /// </summary>
        private string FileVersion = "";
        private string IPaddr = "";
        /// <summary>
        /// Filled on connect and read right after it to choose the sample-rate list. Two or fewer
        /// channels get a list headed by 200, three or more a list headed by 125.
        /// </summary>
        private short ChCnt;

        /// <summary>
        /// Becomes true only after the whole connect sequence succeeds, and false again on
        /// disconnect.
        /// </summary>
        private bool IsModuleConnOK;
        private string Devname = "";
        private string str_macaddr = "";
        /// <summary>
        /// Guards RTC_BTN_Click. It is set from the battery status during connect and cleared in
        /// UserInit.
        /// </summary>
        private bool BuiltinRTC;

        /// <summary>
        /// UserInit recomputes MaxSchedule from these two values, 6 × 24 = 144, and sizes SCHTime
        /// with it, so changing the page counts is enough to resize the schedule store.
        /// </summary>
        private int Max_Page = 6;
        private int Max_Sch_Page = 24;
        private int MaxSchedule = 6 * 24;
        private double Sch_Gap = 10;

        private SchduleTime[] SCHTime;
        private int CountSchedule;

        DataTable dtSD;
        DataTable dtRSD;
        /// <summary>
        /// Hold SD card and remote-download state. UserInit clears their flags and
        /// DisConn_BTN_Click resets the download counters.
        /// </summary>
        private SDMMC SD = new SDMMC();
        private DownloadList RDL = new DownloadList();

        private string g_AR_PATH = "";
        /// <summary>
        /// Reset to "0/0" both at startup and on disconnect.
        /// </summary>
        private string g_LoadSDFileList = "0/0";
        
        private uint g_stopaddr;

        private double g_percent;

        private uint g_SampleDataCnt;
        private int g_TotalFileCnt;
        private int g_FileCnt;

        private int g_PerFileSize;
        private int g_LastFileSize;

        private int g_PerFileCnt = 50;
        private int g_pktdatalen;
        private int g_datalen = 1408;
        private int g_indexlen = 4;
        private bool[] g_RecvIdxList;
        private byte[] g_databuffer;

        /// <summary>
        /// Default used until a connection replaces it with the device's own value. That value is
        /// written by reference by AR_Device_GetLSB, or by Get_DevInfomation as the raw value
        /// divided by 100.
        /// </summary>
        private double LSBVALUE = 312.5;

        /// <summary>
        /// Set to true just before SD_LOG_Worker is started in UserInit.
        /// </summary>
        private bool SDLOGWorkerRun;

        private IContainer components;
        private GroupBox groupBox1;
        private Label label1;
        private Button Usearch_BTN;
        private Button DisConn_BTN;
        private Button Conn_BTN;
        private TextBox IPAddress_textBox;
        private TabControl tabControl1;
        private TabPage DAQ_tabPg;
        private Panel panel3;
        private Button LFILE_BTN;
        private Button SDEV_BTN;
        private Button SFILE_BTN;
        private Button LDEV_BTN;
        private GroupBox groupBox4;
        private Label label30;
        private ComboBox PUSHSRATE_CB;
        private Label label13;
        private Label label4;
        private NumericUpDown PUSHACQ_NUMUPDN;
        private GroupBox groupBox3;
        private ComboBox SCHSRATE_CB;
        private Label label17;
        private Label label7;
        private Label label8;
        private NumericUpDown SCHACQ_NUMUPDN;
        private Button SCHDEL_BTN;
        private Button SCHMOD_BTN;
        private Button SCHADD_BTN;
        private DataGridView SCH_DGV;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private Label label3;
        private DateTimePicker START_DTPICK;
        private TabPage SD_tabPg;
        private TabPage DL_tabPg;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel MsgtoolStripStatusLabel;
        private ToolStripStatusLabel StatustoolStripStatusLabel;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        private Panel panel6;
        private CheckBox SD_AR_CKB;
        private Button SDDEL_BTN;
        private Button AutoDelSD_BTN;
        private CheckBox SD_TXT_CKB;
        private CheckBox SD_CSV_CKB;
        private CheckBox SD_XLS_CKB;
        private Label ConvFileCnt_LB;
        private Label LoadSDFileList_LB;
        private Label SelFileCnt_LB;
        private Label label24;
        private Label label29;
        private Label label23;
        private Label label26;
        private Button SDOP_BTN;
        private TreeView SDInfo_TreeV;
        private Button SDDL_BTN;
        private Panel panel7;
        private Button DrivePATH_BTN;
        private Button OverWriteSD_BTN;
        private ComboBox DriveSD_CB;
        private Label Total_LB;
        private Label Used_LB;
        private Label label16;
        private Label label14;
        private Label label18;
        private ProgressBar SDSIZE_PBAR;
        private Label label25;
        private Label label6;
        private Button FormatSD_BTN;
        private Label label27;
        private Label SDDL_LB;
        private ProgressBar SDDL_PBAR;
        private Button RDLOP_BTN;
        private Label label31;
        private Label label32;
        private Label label33;
        private Label label34;
        private Button RDL_BTN;
        private ListView SDDL_ListView;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private BackgroundWorker RDLWorker;
        private BackgroundWorker SD_LOG_Worker;
        private Button RTC_BTN;
        private GroupBox groupBox2;
        private Label label21;
        private NumericUpDown SENSITIVITY_CH_4_NUMUPDN;
        private Label label11;
        private NumericUpDown SENSITIVITY_CH_3_NUMUPDN;
        private Label label10;
        private NumericUpDown SENSITIVITY_CH_2_NUMUPDN;
        private Label label20;
        private NumericUpDown SENSITIVITY_CH_1_NUMUPDN;
        private ContextMenuStrip SDInfo_contextMenuStrip;
        private ToolStripMenuItem Reload_toolStripMenuItem;
        private GroupBox groupBox5;
        private Label label2;
        private ComboBox DISRATE_CB;
        private Label label5;
        private Label label9;
        private NumericUpDown DI_NUMUPDN;
        private ComboBox TriggerMode_CB;
        private Label label12;

        /// <summary>
        /// InitializeComponent must run before UserInit, because UserInit reads and changes the
        /// designer-created controls.
        /// </summary>
        public CFG_Form()
        {
            InitializeComponent();
            UserInit();
        }

        /// <summary>
        /// Takes args[0] as the IP address and prefills the text box; it does not connect. The
        /// array needs at least one element, or indexing it throws.
        /// </summary>
        public CFG_Form(string[] args)
        {
            InitializeComponent();
            UserInit();

            IPAddress_textBox.Text = args[0];
            IPaddr = IPAddress_textBox.Text;
        }

        /// <summary>
        /// Puts the form in its disconnected state: tab layout, buttons, flags, the data tables for
        /// SD and download listings, and the schedule array. It then starts the background SD log
        /// worker.
        /// </summary>
        private void UserInit()
        {
            // Appends the file version of the running assembly's file to the empty FileVersion
            // string; calling this again would append a second copy.
            FileVersion += "Configuration Tool v" + FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
            this.Text = FileVersion;
            
            // Setting Parent attaches a page at the end of tabControl1, and null detaches it. The
            // index checks then force DAQ into slot 0 and SD into slot 1, so the download tab
            // stays hidden until a connection reports a supported SD card.
            DAQ_tabPg.Parent = tabControl1;
            SD_tabPg.Parent = tabControl1;
            DL_tabPg.Parent = null;
            if (tabControl1.TabPages[0] != DAQ_tabPg) tabControl1.TabPages[0] = DAQ_tabPg;
            if (tabControl1.TabPages[1] != SD_tabPg) tabControl1.TabPages[1] = SD_tabPg;

            Conn_BTN.Enabled = true;
            DisConn_BTN.Enabled = false;
            // RTC calibration stays disabled until Get_DevStatus_New finds a battery.
            RTC_BTN.Enabled = false;

            StatustoolStripStatusLabel.Text = "";
            MsgtoolStripStatusLabel.Text = "";

            IsModuleConnOK = false;
            BuiltinRTC = false;

            // 6 pages × 24 entries = 144 SchduleTime slots, all null until filled.
            MaxSchedule = Max_Page * Max_Sch_Page;
            SCHTime = new SchduleTime[MaxSchedule];

            // Clears every SD helper flag and counter so no conversion, download or delete appears
            // to be in progress at startup.
            SD.GetDriveFileInfoRun = false;
            SD.GetDriveFileInfoOK = false;
            SD.IsDriveFileRecu = false;
            SD.OverWriteSD_SwitchStatus = false;
            SD.AutoDelSD_SwitchStatus = false;
            SD.Status = false;
            SD.ConvertAR2DocuOK = false;
            SD.str_Drive = "";
            SD.ConvCnt = 0;
            SD.ConvertRun = false;
            SD.Click_Download = false;
            SD.Click_Delete = false;
            // dtSD has parent id, own id and name columns. dtRSD has the same columns plus a size
            // column.
            dtSD = new DataTable();
            dtSD.Columns.Add("P_ID", typeof(int));
            dtSD.Columns.Add("My_ID", typeof(int));
            dtSD.Columns.Add("My_NAME", typeof(string));

            dtRSD = new DataTable();
            dtRSD.Columns.Add("P_ID", typeof(int));
            dtRSD.Columns.Add("My_ID", typeof(int));
            dtRSD.Columns.Add("My_NAME", typeof(string));
            dtRSD.Columns.Add("My_Size", typeof(string));

            // Download list table: a counter, the file name, its full path, its size and a status
            // text per row.
            RDL.dt = new DataTable();
            RDL.dt.Columns.Add("CNT", typeof(int));
            RDL.dt.Columns.Add("FileName", typeof(string));
            RDL.dt.Columns.Add("FullPath", typeof(string));
            RDL.dt.Columns.Add("My_Size", typeof(string));
            RDL.dt.Columns.Add("Status", typeof(string));
                       
            g_AR_PATH = "";
            g_LoadSDFileList = "0/0";

            // Same UI setup and drive search that DisConn_BTN_Click runs, so the startup state
            // matches the disconnected state.
            SET_DAQ_tabPg_UI(0);
            SET_SD_tabPg_UI(1);
            SearchDrive();

            SDLOGWorkerRun = true;
            // RunWorkerAsync throws if the worker is already busy, so this must run only once per
            // form.
            SD_LOG_Worker.RunWorkerAsync();
        }

        /// <summary>
        /// Target of the delegate posted by Set_Thread_UI; it runs on the UI thread, where touching
        /// the status label is allowed.
        /// </summary>
        private void Thread_UpdateUI(string _str, string _color)
        {
            SetMsgtoolStripStatusLabel(_str, _color);
        }
        /// <summary>
        /// BeginInvoke queues the update and returns at once, even when called from the UI thread.
        /// The label therefore changes only when the message loop runs again, and of several calls
        /// in one handler the last one queued is what stays visible. For example, "Connected"
        /// followed by "Connect Fail - 2" leaves the failure text.
        /// </summary>
        private void Set_Thread_UI(string str, string color)
        {
            SetTextCallback ss = new SetTextCallback(Thread_UpdateUI);
            this.BeginInvoke(ss, new object[] { str, color });
        }

        /// <summary>
        /// Only "R" and "B", in either case, change the text colour; any other code keeps the
        /// previous colour with the new text.
        /// </summary>
        private void SetMsgtoolStripStatusLabel(string _str, string _color)
        {
            this.MsgtoolStripStatusLabel.Text = _str;
            if (_color.ToUpper() == "R")
            {
                this.MsgtoolStripStatusLabel.ForeColor = Color.Red;
            }
            else if (_color.ToUpper() == "B")
            {
                this.MsgtoolStripStatusLabel.ForeColor = Color.Blue;
            }
        }

        /// <summary>
        /// Starts Search_Tool.exe from the application folder. Close only frees this Process object
        /// and leaves the started program running. Any exception, not just a missing file, shows
        /// the not-found message.
        /// </summary>
        private void Usearch_BTN_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process myprocess = new System.Diagnostics.Process();
            try
            {
                myprocess.StartInfo.FileName = Path.Combine(Application.StartupPath, "Search_Tool.exe");
                myprocess.Start();

                myprocess.Close();
            }
            catch
            {
                MessageBox.Show("Search_Tool.exe was not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        private void RTC_BTN_Click(object sender, EventArgs e)
        {
            // Without a detected battery the calibration call is never sent.
            if (!BuiltinRTC)
            {
                Set_Thread_UI("Do not have built-in RTC", "R");
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            // The library signals failure with a negative return. The call blocks the UI thread,
            // so the wait cursor is shown until it returns.
            if (ARCONN.AR_Device_RealTimeClockCalibraion(apisock) < 0)
            {
                Set_Thread_UI("RTC calibration fail", "R");
            }
            else
            {
                Set_Thread_UI("RTC calibration OK", "B");
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Lets through backspace, Enter, DEL (127), '.', and the digits '0' to '9' (Keys.D0 to
        /// Keys.D9 are 48 to 57). Every other typed character is swallowed. Full validation happens
        /// later in IsIP.
        /// </summary>
        private void IPAddress_textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Back || e.KeyChar == (char)Keys.Enter || e.KeyChar == (char)127 || e.KeyChar == '.')
            {
                e.Handled = false;
            }
            else
            {
                if (e.KeyChar >= (char)Keys.D0 && e.KeyChar <= (char)Keys.D9)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        private bool IsIP(string ip)
        {
            return Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
        }
        
        /// <summary>
        /// Opens a plain TCP connection to the fixed port 51122 and returns false if Connect
        /// throws. On failure tcpsock still holds the unconnected socket object. After connecting,
        /// the socket is switched to non-blocking mode with 10-second send and receive timeouts.
        /// </summary>
        private bool ConnectModule(string ipaddr)
        {
            bool bRet = true;

            tcpRemoteIPAddress = IPAddress.Parse(ipaddr);
            tcpRemoteEndPoint = new IPEndPoint(tcpRemoteIPAddress, 51122);
            tcpsock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                tcpsock.Connect(tcpRemoteEndPoint);
                tcpsock.Blocking = false;
                tcpsock.SendTimeout = 10000;
                tcpsock.ReceiveTimeout = 10000;
            }
            catch (Exception)
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// True when ARCONN hands back a socket. A null result means the library could not connect,
        /// and apisock is then left null.
        /// </summary>
        private bool ConnectModule_New(string ipaddr)
        {
            apisock = ARCONN.AR_Connection_Create(ipaddr);
            if (apisock == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shuts down and closes tcpsock only while it reports Connected; the field keeps its
        /// reference afterwards.
        /// </summary>
        private void DisConnectModule()
        {
            if (tcpsock != null)
            {
                if (tcpsock.Connected)
                {
                    tcpsock.Shutdown(SocketShutdown.Both);
                    tcpsock.Close();
                }
            }
        }

        /// <summary>
        /// Hands apisock back to the library when present; the field itself is not cleared.
        /// </summary>
        private void DisConnectModule_New()
        {
            if (apisock != null)
            {
                ARCONN.AR_Connection_Release(apisock);
            }
        }

        /// <summary>
        /// Runs the connect sequence in a fixed order: IP check, connection, status query,
        /// information query, then UI setup. The sample-rate setup reads ChCnt, so
        /// Get_DevInfomation_New must succeed before it. Each failure after the connection exists
        /// releases apisock before returning.
        /// </summary>
        private void Conn_BTN_Click(object sender, EventArgs e)
        {
            IPaddr = IPAddress_textBox.Text;
            if (!IsIP(IPaddr))
            {
                Set_Thread_UI("IP Address Format Error", "R");
                return;
            }

            this.Cursor = Cursors.WaitCursor;

            if (!ConnectModule_New(IPaddr))
            {
                Set_Thread_UI("Connect Fail - 1", "R");
                this.Cursor = Cursors.Default;
                return;
            }

            Set_Thread_UI("Connected", "B");

            // Also decides, from the SD card check, whether the SD and download tabs are attached.
            if (!Get_DevStatus_New())
            {
                ARCONN.AR_Connection_Release(apisock);
                Set_Thread_UI("Connect Fail - 2", "R");
                this.Cursor = Cursors.Default;
                return;
            }

            if (!Get_DevInfomation_New())
            {
                ARCONN.AR_Connection_Release(apisock);
                Set_Thread_UI("Connect Fail - 3", "R");
                this.Cursor = Cursors.Default;
                return;
            }

            this.Cursor = Cursors.Default;

            IsModuleConnOK = true;
            Conn_BTN.Enabled = false;
            DisConn_BTN.Enabled = true;

            SCH_DGV.Rows.Clear();
            // Devname was just filled by Get_DevInfomation_New.
            this.Text = string.Format("{0} || {1}", FileVersion, Devname);

            TriggerMode_CB.Items.Clear();
            TriggerMode_CB.Items.Add("Push Button");
            TriggerMode_CB.Items.Add("Digital Input");
            TriggerMode_CB.Items.Add("Schedule");
            TriggerMode_CB.Items.Add("Modbus(EigenValue)");
            TriggerMode_CB.Items.Add("None");

            // Selects the last item, "None", so no trigger mode is active right after connecting.
            TriggerMode_CB.SelectedIndex = TriggerMode_CB.Items.Count - 1;

            string[] _srate = { "125", "100", "50" };

            // Every short value satisfies one of these two branches, so one of the six-entry lists
            // always replaces the starting list. Both branches cap the acquisition inputs at 120.
            if (ChCnt <= 2)
            {
                _srate = new string[] { "200", "100", "50", "20", "10", "5" };
                SCHACQ_NUMUPDN.Maximum = 120;
                PUSHACQ_NUMUPDN.Maximum = 120;
                DI_NUMUPDN.Maximum = 120;
            }
            else if (ChCnt >= 3)
            {
                _srate = new string[] { "125", "100", "50", "20", "10", "5" };
                SCHACQ_NUMUPDN.Maximum = 120;
                PUSHACQ_NUMUPDN.Maximum = 120;
                DI_NUMUPDN.Maximum = 120;
            }

            SCHACQ_NUMUPDN.Value = 1;
            PUSHACQ_NUMUPDN.Value = 1;
            DI_NUMUPDN.Value = 1;

            SCHSRATE_CB.Items.Clear();
            SCHSRATE_CB.Items.AddRange(_srate);
            // Each rate box defaults to its last, lowest entry, "5".
            SCHSRATE_CB.SelectedIndex = SCHSRATE_CB.Items.Count - 1;

            PUSHSRATE_CB.Items.Clear();
            PUSHSRATE_CB.Items.AddRange(_srate);
            PUSHSRATE_CB.SelectedIndex = PUSHSRATE_CB.Items.Count - 1;

            DISRATE_CB.Items.Clear();
            DISRATE_CB.Items.AddRange(_srate);
            DISRATE_CB.SelectedIndex = DISRATE_CB.Items.Count - 1;

            // Refreshes the drive list only when the SD tab, index 1, is the one on screen.
            if (tabControl1.SelectedIndex == 1)
            {
                SearchDrive();
            }

            SDInfo_TreeV.Nodes.Clear();

            // Switches the DAQ page into its connected state; the argument 1 here matches the 0
            // used for the disconnected state.
            SET_DAQ_tabPg_UI(1);
        }

        /// <summary>
        /// Releases the connection, restores the startup tab layout and buttons, and clears the
        /// schedule grid, SD tree and download progress, so a later connect starts from empty
        /// lists.
        /// </summary>
        private void DisConn_BTN_Click(object sender, EventArgs e)
        {
            DisConnectModule_New();
            IsModuleConnOK = false;

            DAQ_tabPg.Parent = tabControl1;
            SD_tabPg.Parent = tabControl1;
            DL_tabPg.Parent = null;
            if (tabControl1.TabPages[0] != DAQ_tabPg) tabControl1.TabPages[0] = DAQ_tabPg;
            if (tabControl1.TabPages[1] != SD_tabPg) tabControl1.TabPages[1] = SD_tabPg;

            Conn_BTN.Enabled = true;
            DisConn_BTN.Enabled = false;
            RTC_BTN.Enabled = false;

            SCH_DGV.Rows.Clear();

            SDInfo_TreeV.Nodes.Clear();
            g_LoadSDFileList = "0/0";
            SelFileCnt_LB.Text = "0";
            SD.ConvCnt = 0;
            SDDL_ListView.Items.Clear();
            label31.Text = "0";
            label32.Text = "0";
            RDL.percent = 0;
            RDL.DLFileCnt = 0;
            SDDL_LB.Text = "0.0%";
            SDDL_PBAR.Value = 0;

            Set_Thread_UI("DisConnected", "B");
            StatustoolStripStatusLabel.Text = "";
            this.Text = FileVersion;

            SET_DAQ_tabPg_UI(0);
            SET_SD_tabPg_UI(1);
            SearchDrive();
        }

        /// <summary>
        /// Sends one framed command and waits for its reply. It writes a PacketHeader carrying
        /// type, index and payload size, then the payload, then reads a reply header. The reply
        /// must echo the same type; then exactly hd.Size more bytes are read. It returns false on
        /// any short send, short receive or type mismatch. When the reply carries no body, recv_buf
        /// keeps the caller's array and recv_buf_len stays 0.
        /// </summary>
        private bool Cmd_send_recv(bool showerrmsg, ushort cmd_type, ushort cmd_index, byte[] send_buf, int send_len, ref byte[] recv_buf, ref int recv_buf_len)
        {
            PacketHeader hd = new PacketHeader();
            int hdsize = Marshal.SizeOf(hd);

            int len;
            int recvlen;
            int timeout = 15000;

            int sbuflen = send_len;
            recv_buf_len = 0;

            hd.Type = cmd_type;
            hd.Index = cmd_index;
            hd.Size = sbuflen;

            // The header bytes are the marshalled form of PacketHeader, so their layout follows
            // that struct's definition.
            byte[] tmpbuf = StructureToByteArray(hd);

            recvlen = Sock_send(tmpbuf, hdsize);
            if (recvlen != hdsize)
            {
                return false;
            }

            // Copies only the first send_len bytes of send_buf, so send_buf may be longer than the
            // payload. With send_len 0 the buffer is never touched and may be null.
            if (sbuflen > 0)
            {
                tmpbuf = new byte[sbuflen];
                int i;
                for (i = 0; i < sbuflen; i++)
                {
                    tmpbuf[i] = send_buf[i];
                }

                recvlen = Sock_send(tmpbuf, sbuflen);
                if (recvlen != sbuflen)
                {
                    return false;
                }
            }

            hd = new PacketHeader();
            tmpbuf = new byte[hdsize];
            // Each receive waits up to 15 seconds in total, counted inside Sock_recv.
            recvlen = Sock_recv(ref tmpbuf, hdsize, timeout);
            if (recvlen != hdsize)
            {
                return false;
            }

            ByteArrayToStructure(tmpbuf, ref hd);
            if (hd.Type != cmd_type)
            {
                return false;
            }

            if (hd.Size > 0)
            {
                // Sized from the reply header, so the device decides how much is read. A 40-byte
                // reply replaces recv_buf with a new 40-byte array.
                tmpbuf = new byte[hd.Size];

                len = Sock_recv(ref tmpbuf, hd.Size, timeout);
                if (len != hd.Size)
                {
                    return false;
                }
                recv_buf_len = len;
                recv_buf = new byte[len];
                for (int i = 0; i < len; i++)
                {
                    recv_buf[i] = tmpbuf[i];
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the byte count Socket.Send reports, or 0 if it throws. Callers compare that
        /// count with the expected length to detect failure.
        /// </summary>
        private int Sock_send(byte[] byData, int len)
        {
            int sendlen = 0;

            try
            {
                sendlen = apisock.Send(byData, len, SocketFlags.None);
            }
            catch (Exception)
            {

            }

            return sendlen;
        }

        /// <summary>
        /// Polls apisock until len bytes have arrived, the timeout in milliseconds passes, or a
        /// socket call throws, sleeping 1 ms between polls. It returns the bytes gathered, which is
        /// less than len on timeout or error. Each read takes at most the remaining count and at
        /// most 2048 bytes: a 3000-byte request is filled as 2048 and then 952. byData must hold at
        /// least len bytes.
        /// </summary>
        private int Sock_recv(ref byte[] byData, int len, int timeout)
        {
            int i;
            int ret = 0;
            int recvlen = 0;

            byte[] byTemp = new byte[2048];

            Int32 tick = System.Environment.TickCount;
            while (true)
            {
                if (System.Environment.TickCount > tick + timeout)
                {
                    break;
                }
                
                try
                {
                    if (apisock.Available > 0)
                    {
                        ret = apisock.Receive(byTemp, Math.Min(len - recvlen, byTemp.Length), SocketFlags.None);
                        for (i = 0; i < ret; i++)
                        {
                            byData[recvlen + i] = byTemp[i];
                        }

                        recvlen += ret;
                        if (recvlen >= len)
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    break;
                }

                Thread.Sleep(1);
            }

            return recvlen;
        }

        /// <summary>
        /// Copies the marshalled bytes of a PacketHeader into a new array of Marshal.SizeOf length,
        /// going through temporary unmanaged memory that is freed before returning.
        /// </summary>
        private byte[] StructureToByteArray(PacketHeader obj)
        {
            int len = Marshal.SizeOf(obj);

            byte[] arr = new byte[len];

            IntPtr ptr = Marshal.AllocHGlobal(len);

            Marshal.StructureToPtr(obj, ptr, true);

            Marshal.Copy(ptr, arr, 0, len);

            Marshal.FreeHGlobal(ptr);

            return arr;
        }

        /// <summary>
        /// Rebuilds a PacketHeader from the first Marshal.SizeOf bytes of bytearray, so the array
        /// must be at least that long.
        /// </summary>
        private void ByteArrayToStructure(byte[] bytearray, ref PacketHeader obj)
        {
            int len = System.Runtime.InteropServices.Marshal.SizeOf(obj);
            IntPtr i = System.Runtime.InteropServices.Marshal.AllocHGlobal(len);
            System.Runtime.InteropServices.Marshal.Copy(bytearray, 0, i, len);
            obj = (PacketHeader)System.Runtime.InteropServices.Marshal.PtrToStructure(i, obj.GetType());
            System.Runtime.InteropServices.Marshal.FreeHGlobal(i);
        }

        /// <summary>
        /// Raw-protocol status query. A reply body is required: an empty body, or one whose text
        /// contains "unsupported command" or "command failed", gives false. On success it reads
        /// byte 0 as the acquisition state, byte 1 as the SD indicator, and bytes 2–3 as a board id
        /// that decides RTC support.
        /// </summary>
        private bool Get_DevStatus()
        {
            bool bRet = false;

            int recvlen = 0;
            byte[] recvbuf = new byte[8];
            string errmsg = "";

            if (!Cmd_send_recv(false, (ushort)ARConsts.Commands.GET_DEVICE_STATUS, 0, null, 0, ref recvbuf, ref recvlen))
            {
                return bRet;
            }

            if (recvlen != 0)
            {
                // The whole reply is decoded as text only to search for the two error phrases. A
                // normal status reply without them counts as success.
                errmsg = Encoding.Default.GetString(recvbuf);
                if (errmsg.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    MessageBox.Show("Have an unsupported command (Get firmware version) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (errmsg.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    MessageBox.Show("Command failed (Get firmware version) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    bRet = true;
                }
            }

            if (bRet)
            {
                // Byte 0 values 0 to 6 map to status texts; any other value leaves the label
                // unchanged.
                switch (recvbuf[0])
                {
                    case 0: StatustoolStripStatusLabel.Text = "Idle"; break;
                    case 6: StatustoolStripStatusLabel.Text = "Saving Data"; break;
                    case 1: StatustoolStripStatusLabel.Text = "DAQ (Push Button)"; break;
                    case 2: StatustoolStripStatusLabel.Text = "DAQ (Schedule)"; break;
                    case 3: StatustoolStripStatusLabel.Text = "DAQ (Threshold)"; break;
                    case 4: StatustoolStripStatusLabel.Text = "DAQ (Remote)"; break;
                    case 5: StatustoolStripStatusLabel.Text = "DAQ (DI)"; break;
                }

                // A value of 7 in byte 1 hides the SD and download tabs; any other value shows all
                // three tabs in DAQ, SD, download order.
                if (recvbuf[1] == 7)
                {
                    DAQ_tabPg.Parent = tabControl1;
                    SD_tabPg.Parent = null;
                    DL_tabPg.Parent = null;
                    SD.Status = false;
                }
                else
                {
                    DAQ_tabPg.Parent = tabControl1;
                    SD_tabPg.Parent = tabControl1;
                    DL_tabPg.Parent = tabControl1;
                    tabControl1.TabPages[0] = DAQ_tabPg;
                    tabControl1.TabPages[1] = SD_tabPg;
                    tabControl1.TabPages[2] = DL_tabPg;
                    SD.Status = true;
                }

                //Rtc Board ID[2]
                if ((recvbuf[2] << 8 & 0xff00 | recvbuf[3] & 0xff) > 0)
                {
                    // Reached when bytes 2 and 3, read big-endian, are nonzero. For example, 0x00
                    // 0x05 gives 5 and enables the schedule group and RTC button, while 0x00 0x00
                    // disables both.
                    BuiltinRTC = true;
                    groupBox3.Enabled = true;
                    RTC_BTN.Enabled = true;
                }
                else
                {
                    BuiltinRTC = false;
                    groupBox3.Enabled = false;
                    RTC_BTN.Enabled = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Library-based status query used by the connect handler. Any negative library return
        /// aborts with false. Otherwise it sets RTC support, the tab layout and the status text in
        /// that order.
        /// </summary>
        private bool Get_DevStatus_New()
        {
            bool bRet = true;
            int ret = -1;

            ret = ARCONN.AR_Device_GetBatteryStatus(apisock);
            if (ret < 0)
            {
                return false;
            }
            // Only a result of 1 or more changes anything. A result of 0 leaves BuiltinRTC,
            // groupBox3 and RTC_BTN as they were before the call.
            if (ret >= 1)
            {
                BuiltinRTC = true;
                groupBox3.Enabled = true;
                RTC_BTN.Enabled = true;
            }

            ret = ARCONN.AR_SdCard_CardDetection(apisock);
            if (ret < 0)
            {
                return false;
            }

            // The tabs are attached and then moved into slots 0, 1, 2 only when out of place.
            // Without a supported card, only the DAQ tab remains.
            if (ret == (int)ARConsts.SdCand.SDC_SUPPORTED)
            {
                DAQ_tabPg.Parent = tabControl1;
                SD_tabPg.Parent = tabControl1;
                DL_tabPg.Parent = tabControl1;
                if (tabControl1.TabPages[0] != DAQ_tabPg) tabControl1.TabPages[0] = DAQ_tabPg;
                if (tabControl1.TabPages[1] != SD_tabPg) tabControl1.TabPages[1] = SD_tabPg;
                if (tabControl1.TabPages[2] != DL_tabPg) tabControl1.TabPages[2] = DL_tabPg;
                SD.Status = true;
            }
            else
            { 
                DAQ_tabPg.Parent = tabControl1;
                SD_tabPg.Parent = null;
                DL_tabPg.Parent = null;
                SD.Status = false;
            }

            ret = ARCONN.AR_Device_GetDaqStatus(apisock);
            if (ret < 0)
            {
                return false;
            }

            // A state value outside the listed constants leaves the status label unchanged.
            switch (ret)
            {
                case (int)ARConsts.Daqstatus.DAQSTATUS_IDLE: StatustoolStripStatusLabel.Text = "Idle"; break;
                case (int)ARConsts.Daqstatus.DAQSTATUS_SAVING: StatustoolStripStatusLabel.Text = "Saving Data"; break;
                case (int)ARConsts.Daqstatus.DAQSTATUS_DAQ_BUTTON: StatustoolStripStatusLabel.Text = "DAQ (Push Button)"; break;
                case (int)ARConsts.Daqstatus.DAQSTATUS_DAQ_SCHEDULE: StatustoolStripStatusLabel.Text = "DAQ (Schedule)"; break;
                case (int)ARConsts.Daqstatus.DAQSTATUS_DAQ_THRESHOLD: StatustoolStripStatusLabel.Text = "DAQ (Threshold)"; break;
                case (int)ARConsts.Daqstatus.DAQSTATUS_DAQ_REMOTE: StatustoolStripStatusLabel.Text = "DAQ (Remote)"; break;
                case (int)ARConsts.Daqstatus.DAQSTATUS_DAQ_DI: StatustoolStripStatusLabel.Text = "DAQ (DI)"; break;
                case (int)ARConsts.Daqstatus.DAQSTATUS_DAQ_MB: StatustoolStripStatusLabel.Text = "DAQ (Modbus)"; break;
            }

            return bRet;
        }
        
        /// <summary>
        /// Raw-protocol information query, with the same error-text check as Get_DevStatus. The
        /// reply layout is: byte 0 channel count, bytes 1–2 LSB, bytes 3–8 MAC address, and from
        /// byte 9 a model name ended by a zero byte or by the end of the buffer.
        /// </summary>
        private bool Get_DevInfomation()
        {
            bool bRet = false;

            int recvlen = 0;
            byte[] recvbuf = new byte[64];
            string errmsg = "";

            if (!Cmd_send_recv(false, (ushort)ARConsts.Commands.GET_DEVICE_INFO, 0, null, 0, ref recvbuf, ref recvlen))
            {
                return bRet;
            }

            if (recvlen != 0)
            {
                errmsg = Encoding.Default.GetString(recvbuf);
                if (errmsg.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    MessageBox.Show("Have an unsupported command (Get_DevInfomation) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (errmsg.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    MessageBox.Show("Command failed (Get_DevInfomation) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    bRet = true;
                }
            }

            if (bRet)
            {
                int i;
                int idx = 0;

                //Channel Count[1]
                ChCnt = recvbuf[idx];

                //LSB[2]
                idx = 1;
                // Big-endian 16-bit value; bytes 0x01 0x2C give 300, stored below as 3.0.
                ushort lsb = (ushort)((recvbuf[idx] << 8 & 0xff00) | (recvbuf[idx + 1] & 0x00ff));
                LSBVALUE = lsb / 100.0;

                //MAC Address[6]
                idx = 3;
                // Six bytes formatted as colon-separated upper-case hex pairs, e.g.
                // 00:1A:2B:3C:4D:5E.
                str_macaddr = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", recvbuf[idx], recvbuf[idx + 1], recvbuf[idx + 2], recvbuf[idx + 3], recvbuf[idx + 4], recvbuf[idx + 5]);

                //Model Name
                idx = 3 + 6;
                // Scans from byte 9 to the first zero byte. If none is found, i ends at
                // recvbuf.Length and the name runs to the end of the reply.
                int endidx = 0;
                for (i = idx; i < recvbuf.Length; i++)
                {
                    if (recvbuf[i] == 0x00)
                    {
                        break;
                    }
                }
                endidx = i;
                Devname = Encoding.UTF8.GetString(recvbuf, idx, endidx - idx);
            }

            return bRet;
        }

        /// <summary>
        /// Library-based information query used by the connect handler. It fills ChCnt, LSBVALUE,
        /// str_macaddr and Devname in turn and stops with false at the first negative return, so
        /// fields already filled keep their new values.
        /// </summary>
        private bool Get_DevInfomation_New()
        { 
            // The library's int result is narrowed to short before the sign check; a negative
            // channel count signals failure.
            ChCnt = (short)ARCONN.AR_Device_GetChannelCount(apisock);
            if (ChCnt < 0)
            {
                return false;
            }

            // LSBVALUE and the later string fields are written by reference, so the default 312.5
            // stays only if the library does not write it.
            if (ARCONN.AR_Device_GetLSB(apisock, ref LSBVALUE) < 0)
            {
                return false;
            }

            if (ARCONN.AR_Device_GetMACaddress(apisock, ref str_macaddr) < 0)
            {
                return false;
            }

            if (ARCONN.AR_Device_GetModuleName(apisock, ref Devname) < 0)
            {
                return false;
            }

            return true;
        }
    }
}
