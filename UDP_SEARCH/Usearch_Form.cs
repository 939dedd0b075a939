/*
 * Finds devices on the local network over UDP broadcast, lists them in the grid, and sends them
 * network-setting, MAC, reboot and factory-reset commands. A command built by GenerateCmd goes out
 * from the chosen adapter's IPv4 address as a broadcast to port 57188. Replies come back on a
 * socket that UDP_SERVER_INIT binds beforehand. A BackgroundWorker receives those replies and
 * passes each one to CmdToArg, which fills UdpModule or sets IsRespCmdOK. RunWorkerCompleted then
 * either restarts the worker or ends the exchange by filling the grid and re-enabling the buttons.
 * The worker thread and the UI thread share cmdstr, recvindex, time_start and IsRespCmdOK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;
using UDP_SEARCH.Properties;

namespace UDP_SEARCH
{
    public partial class Usearch_Form : Form
    {
        /// <summary>
        /// Picks the search variant: 1 binds port 54325 and sends code 60, 2 binds port 54321 and
        /// sends code 00. Nothing in the code shown changes it from 1.
        /// </summary>
        private int UsearchOption = 1;

        /// <summary>
        /// One slot per device that answered, filled from index 0 up to recvindex-1 in order of
        /// arrival; grid row i always shows slot i.
        /// </summary>
        private UsearchModule[] UdpModule;
        /// <summary>
        /// Receives the values written by the Network Settings dialog; Set_USearch_DGV copies them
        /// into the selected row's slot once the device confirms.
        /// </summary>
        private UsearchModule tempUdpModule;
        /// <summary>
        /// One IPv4 address of a local adapter, with that adapter's MAC and names in byte and text
        /// form.
        /// </summary>
        private struct IPAddressInfo
        {
            public byte[] ipaddr;
            public byte[] macaddr;
            public string cardname;
            public string ipaddrStr;
            public string macaddrStr;
            public string ConnectionName;
        }
        /// <summary>
        /// Indexed the same way as the items in EthInterface_CB, so the combo box's SelectedIndex
        /// picks the card to send from.
        /// </summary>
        private IPAddressInfo[] EthCard;

        /// <summary>
        /// Local endpoint for receiving replies, kept between searches and rebuilt only when the
        /// port it needs changes.
        /// </summary>
        private IPEndPoint uIPEnd;
        private Socket uClient;
        /// <summary>
        /// Passed by ref to ReceiveFrom, which overwrites it with each sender's address.
        /// </summary>
        private EndPoint uIP;

        /// <summary>
        /// Number of distinct devices recorded so far; usearch_send resets it to 0 and CmdToArg
        /// raises it once per new MAC.
        /// </summary>
        private int recvindex;

        /// <summary>
        /// Tick count of the last send or the last device reply; RunWorkerCompleted measures its 4
        /// s and 10 s limits from here.
        /// </summary>
        private int time_start;

        /// <summary>
        /// The last command sent; RunWorkerCompleted picks its branch from the code in it, and
        /// CmdToArg looks up reply tokens in it.
        /// </summary>
        private string cmdstr;

        /// <summary>
        /// Set on the worker thread by CmdToArg when a matching OK or RTC reply arrives, read and
        /// cleared on the UI thread.
        /// </summary>
        private bool IsRespCmdOK;

        public Usearch_Form()
        {
            InitializeComponent();
            this.Text += ' ' + "v" + FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion.ToString();
            // Add any constructor code after InitializeComponent call
            UserInit();
        }

        private void Usearch_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the socket releases the bound reply port.
            if (uClient != null)
            {
                uClient.Close();
            }
        }

        /// <summary>
        /// An adapter lookup failure is shown in label2 and does not stop the form from opening;
        /// the device buffers are allocated either way.
        /// </summary>
        private void UserInit()
        {
            try
            {
                GetEthInterface();

                AutoDropDownWidthComboBox();
            }
            catch (Exception ex)
            {
                label2.Text = string.Format("EthIF Error:{0}", ex.Message);
            }

            // Each of the 128 slots gets its own byte buffers here; UdpModuleInit later only
            // zeroes them, so the buffers are reused between searches.
            UdpModule = new UsearchModule[128];
            for (int i = 0; i < 128; i++)
            {
                UdpModule[i].ipaddr = new byte[4];
                UdpModule[i].mask = new byte[4];
                UdpModule[i].gateway = new byte[4];
                UdpModule[i].macaddr = new byte[6];
            }

            tempUdpModule.ipaddr = new byte[4];
            tempUdpModule.mask = new byte[4];
            tempUdpModule.gateway = new byte[4];
            tempUdpModule.macaddr = new byte[6];

            IsRespCmdOK = false;
        }

        /// <summary>
        /// Clears every slot and tempUdpModule before a new search, so data from an earlier search
        /// cannot show through.
        /// </summary>
        private void UdpModuleInit()
        {
            for (int i = 0; i < 128; i++)
            {
                Array.Clear(UdpModule[i].ipaddr, 0, UdpModule[i].ipaddr.Length);
                Array.Clear(UdpModule[i].mask, 0, UdpModule[i].mask.Length);
                Array.Clear(UdpModule[i].gateway, 0, UdpModule[i].gateway.Length);
                Array.Clear(UdpModule[i].macaddr, 0, UdpModule[i].macaddr.Length);

                UdpModule[i].Alias = null;
                UdpModule[i].batt_status = null;
                UdpModule[i].FWver = null;
                UdpModule[i].Name = null;
                UdpModule[i].sdcard_status = null;
                UdpModule[i].str_gateway = null;
                UdpModule[i].str_ipaddr = null;
                UdpModule[i].str_macaddr = null;
                UdpModule[i].str_mask = null;
                UdpModule[i].dhcp_en = false;
            }

            Array.Clear(tempUdpModule.ipaddr, 0, tempUdpModule.ipaddr.Length);
            Array.Clear(tempUdpModule.mask, 0, tempUdpModule.mask.Length);
            Array.Clear(tempUdpModule.gateway, 0, tempUdpModule.gateway.Length);
            Array.Clear(tempUdpModule.macaddr, 0, tempUdpModule.macaddr.Length);

            tempUdpModule.Alias = null;
            tempUdpModule.batt_status = null;
            tempUdpModule.FWver = null;
            tempUdpModule.Name = null;
            tempUdpModule.sdcard_status = null;
            tempUdpModule.str_gateway = null;
            tempUdpModule.str_ipaddr = null;
            tempUdpModule.str_macaddr = null;
            tempUdpModule.str_mask = null;
            tempUdpModule.dhcp_en = false;
        }

        /// <summary>
        /// Lists each IPv4 address of each physical adapter as its own combo box item and records
        /// it in EthCard at the same index.
        /// </summary>
        private void GetEthInterface()
        {
            int j = 0;
            EthInterface_CB.Items.Clear();

            NetworkInterface[] ni = NetworkInterface.GetAllNetworkInterfaces();

            // Rebuilt on every call; the unused slots stay as zero bytes and empty strings.
            EthCard = new IPAddressInfo[128];
            for (int k = 0; k < 128; k++)
            {
                EthCard[k].ipaddr = new byte[4];
                Array.Clear(EthCard[k].ipaddr, 0, 4);
                EthCard[k].macaddr = new byte[6];
                Array.Clear(EthCard[k].macaddr, 0, 6);
                EthCard[k].cardname = "";
                EthCard[k].ipaddrStr = "";
                EthCard[k].macaddrStr = "";
                EthCard[k].ConnectionName = "";
            }

            j = 0;

            foreach (NetworkInterface n in ni)
            {
                // Only adapters that have a Connection key under this registry path are
                // considered.
                string strRegPath = "SYSTEM\\\\CurrentControlSet\\\\Control\\\\Network\\\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\\\" + n.Id.ToString() + "\\Connection";
                RegistryKey myregKey = Registry.LocalMachine.OpenSubKey(strRegPath, false);
                if (myregKey != null)
                {
                    string myPnpInstanceID = myregKey.GetValue("PnpInstanceID", "").ToString();
                    int myMediaSubType = Convert.ToInt32(myregKey.GetValue("MediaSubType", 0));
                    // Keeps only adapters whose PnpInstanceID starts with PCI or USB.
                    if ((((myPnpInstanceID.Length > 3) && (myPnpInstanceID.Substring(0, 3) == "PCI"))) || (((myPnpInstanceID.Length > 3) && (myPnpInstanceID.Substring(0, 3) == "USB"))))
                    {
                        byte[] macaddr = n.GetPhysicalAddress().GetAddressBytes();
                        string description = n.Description.ToString();
                        string cn = n.Name;
                        IPInterfaceProperties adapterProperties = n.GetIPProperties();
                        foreach (IPAddressInformation ad in adapterProperties.UnicastAddresses)
                        {

                            // Keeps IPv4 addresses only, because the broadcast is sent from an
                            // IPv4 endpoint.
                            if (!IPAddress.IsLoopback(ad.Address) && ad.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6)
                            {
                                byte[] IAd = ad.Address.GetAddressBytes();
                                // Skips 169.254.x.x link-local addresses, which an adapter gets
                                // when no address was assigned to it.
                                if ((IAd[0] == 169 && IAd[1] == 254))
                                {
                                    continue;
                                }

                                Array.Copy(IAd, EthCard[j].ipaddr, 4);
                                Array.Copy(macaddr, EthCard[j].macaddr, 6);
                                EthCard[j].ConnectionName = cn;
                                EthCard[j].cardname = description;
                                EthCard[j].ipaddrStr = EthCard[j].ipaddr[0].ToString() + '.' + EthCard[j].ipaddr[1].ToString() + '.' +
                                    EthCard[j].ipaddr[2].ToString() + '.' + EthCard[j].ipaddr[3].ToString();
                                EthCard[j].macaddrStr = EthCard[j].macaddr[0].ToString("X2") + '-' + EthCard[j].macaddr[1].ToString("X2") + '-' +
                                    EthCard[j].macaddr[2].ToString("X2") + '-' + EthCard[j].macaddr[3].ToString("X2") + '-' +
                                    EthCard[j].macaddr[4].ToString("X2") + '-' + EthCard[j].macaddr[5].ToString("X2");

                                // j counts the records, and the combo box item is added right
                                // after, so item j-1 and EthCard[j-1] always describe the same
                                // address.
                                j++;

                                string DataViewString = "IP: [" + IAd[0].ToString() + '.' + IAd[1].ToString() + '.' +
                                    IAd[2].ToString() + '.' + IAd[3].ToString() + "] Connection: [" + cn + "] Card: [" + description + ']';
                                EthInterface_CB.Items.Add(DataViewString);

                                // The first address found on an adapter that is up becomes the
                                // default selection; later ones do not replace it.
                                if (n.OperationalStatus == OperationalStatus.Up && EthInterface_CB.SelectedIndex == -1)
                                {
                                    EthInterface_CB.SelectedIndex = j - 1;
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Widens the drop-down list to fit its longest item. It measures each item by selecting it
        /// in turn and reading its Text.
        /// </summary>
        private void AutoDropDownWidthComboBox()
        {
            int old_idx = EthInterface_CB.SelectedIndex;
            int max_Width = 0;
            Graphics g = this.CreateGraphics();
            for (int i = 0; i < EthInterface_CB.Items.Count; i++)
            {
                EthInterface_CB.SelectedIndex = i;
                SizeF size = g.MeasureString(EthInterface_CB.Text, EthInterface_CB.Font);
                if (max_Width < size.Width)
                    max_Width = (int)size.Width;
            }
            g.Dispose();
            EthInterface_CB.DropDownWidth = EthInterface_CB.Width;
            if (EthInterface_CB.DropDownWidth < max_Width)
                EthInterface_CB.DropDownWidth = max_Width;

            // When nothing was selected beforehand, the last measured item stays selected.
            if (old_idx >= 0)
            {
                EthInterface_CB.SelectedIndex = old_idx;
            }
        }

        /// <summary>
        /// Mode 0 disables every control while an exchange is running, mode 1 enables them all, and
        /// any other value changes nothing.
        /// </summary>
        private void SET_UDP_UI(int mode)
        {
            if (mode == 0)
            {
                UNET_Btn.Enabled = false;
                UCFG_Btn.Enabled = false;
                Usearch_Btn.Enabled = false;
                USearch_DGV.Enabled = false;
                EthInterface_CB.Enabled = false;
                RST_Btn.Enabled = false;
                FACTORY_Btn.Enabled = false;
            }
            else if (mode == 1)
            {
                UNET_Btn.Enabled = true;
                UCFG_Btn.Enabled = true;
                Usearch_Btn.Enabled = true;
                USearch_DGV.Enabled = true;
                EthInterface_CB.Enabled = true;
                RST_Btn.Enabled = true;
                FACTORY_Btn.Enabled = true;
            }
        }
        #region UDP Protocol.
        /// <summary>
        /// Order matters here: the reply socket is bound before the broadcast goes out, and the old
        /// results are cleared before new replies come in.
        /// </summary>
        private void Usearch_Btn_Click(object sender, EventArgs e)
        {
            label2.Text = "";
            DevTotalCnt_LB.Text = "0";
            UDP_SERVER_INIT();
            UdpModuleInit();
            USearch_DGV.Rows.Clear();

            if (UsearchOption == 1)
            {
                GenerateCmd(60, out cmdstr);
            }
            else if (UsearchOption == 2)
            {
                GenerateCmd(00, out cmdstr);
            }
            
            usearch_send(cmdstr);
        }
        /// <summary>
        /// Closes any earlier socket so the port can be bound again, then binds a new one on all
        /// local addresses. A bind failure is shown in label2 and not thrown.
        /// </summary>
        private void UDP_SERVER_INIT()
        {
            try
            {
                if (uClient != null)
                {
                    uClient.Close();
                }

                if (UsearchOption == 1)
                {
                    if (uIPEnd == null || uIPEnd.Port != 54325)
                    {
                        uIPEnd = new IPEndPoint(IPAddress.Any, 54325);
                    }
                }
                else if (UsearchOption == 2)
                {
                    if (uIPEnd == null || uIPEnd.Port != 54321)
                    {
                        uIPEnd = new IPEndPoint(IPAddress.Any, 54321);
                    }
                }
                // A new socket is made on every call, because the one closed above cannot be
                // reused.
                uClient = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                uClient.Bind(uIPEnd);
                uIP = uIPEnd;

                // ReceiveFrom throws after 5 s without data; the worker catches that and keeps
                // looping.
                uClient.ReceiveTimeout = 5000;

                //UDP protocol is not session communication, so II does not need connect UDP server.
            }
            catch (Exception ex)
            {
                label2.Text = string.Format("Bind() Error -1 => {0}", ex.Message);
            }
        }

        /// <summary>
        /// Builds an addressed command for one device: the device's MAC goes after TO=, and the
        /// other fields depend on the mode. A mode other than 61, 64 or 65 returns only the prefix.
        /// </summary>
        private void GenerateCmd(UsearchModule module, int mode, out string cmdstr)
        {
            cmdstr = "LANNOTRA7188E";

            switch (mode)
            {
                case 61:
                    cmdstr += "," + mode.ToString("D2");
                    cmdstr += ",TO=" + module.str_macaddr;
                    cmdstr += ",ALIAS=" + module.Alias;
                    cmdstr += ",IP=" + module.str_ipaddr;
                    cmdstr += ",MASK=" + module.str_mask;
                    cmdstr += ",GATEWAY=" + module.str_gateway;
                    if (!module.dhcp_en)
                    {
                        cmdstr += ",DHCP=0";
                    }
                    else if (module.dhcp_en)
                    {
                        cmdstr += ",DHCP=1";
                    }
                    break;
                case 64:
                    cmdstr += "," + mode.ToString("D2");
                    cmdstr += ",TO=" + module.str_macaddr;
                    // The new MAC comes from the macaddr bytes as colon-separated hex, for example
                    // 0A:1B:2C:3D:4E:5F, while TO= still carries the current one.
                    cmdstr += ",MAC=" + string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                        module.macaddr[0], module.macaddr[1], module.macaddr[2], module.macaddr[3], module.macaddr[4], module.macaddr[5]);
                    break;
                // Reboot and factory reset share code 65, and both flags are always sent, for
                // example "LANNOTRA7188E,65,TO=<mac>,REBOOT=1,FACTORY=0".
                case 65:
                    cmdstr += "," + mode.ToString("D2");
                    cmdstr += ",TO=" + module.str_macaddr;
                    if (!module.reboot_en)
                    {
                        cmdstr += ",REBOOT=0";
                    }
                    else if (module.reboot_en)
                    {
                        cmdstr += ",REBOOT=1";
                    }
                    if (!module.factory_en)
                    {
                        cmdstr += ",FACTORY=0";
                    }
                    else if (module.factory_en)
                    {
                        cmdstr += ",FACTORY=1";
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the search broadcast: mode 60 gives "LANNOTRA7188E,60", and mode 0 gives
        /// "LANNOTRA7188E,00" because of the D2 format. Any other mode gives only the prefix.
        /// </summary>
        private void GenerateCmd(int mode, out string cmdstr)
        {
            cmdstr = "LANNOTRA7188E";

            if (mode == 60 || mode == 00)
            {
                cmdstr += "," + mode.ToString("D2");
            }
        }

        /// <summary>
        /// Broadcasts the command and starts listening for replies. An invalid selection or send
        /// failure is caught here and shown in label2, and then the worker is not started.
        /// </summary>
        private void usearch_send(string cmdstr)
        {
            try
            {
                // The source address is the selected card's IPv4 address, so the broadcast leaves
                // through that adapter; port 0 lets the system choose the sending port.
                IPAddress uIPA = IPAddress.Parse(EthCard[EthInterface_CB.SelectedIndex].ipaddrStr);
                IPEndPoint uIPE = new IPEndPoint(uIPA, 0);

                IPAddress brdaddr = IPAddress.Broadcast;
                IPEndPoint brdEnd = new IPEndPoint(brdaddr, 57188);
                UdpClient uSend = new UdpClient(uIPE);

                // The command is encoded with the system default code page, while DoWork decodes
                // replies as UTF-8.
                byte[] sendBytes = Encoding.Default.GetBytes(cmdstr);
                uSend.Send(sendBytes, sendBytes.Length, brdEnd);
                uSend.Close();

                // These are reset only after the send succeeds, so the timers in
                // RunWorkerCompleted count from the moment the broadcast went out.
                recvindex = 0;
                time_start = Environment.TickCount;
                this.Cursor = Cursors.WaitCursor;
                SET_UDP_UI(0);

                BackgroundWorker1.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                label2.Text = string.Format("Bind() Error -2 => {0}", ex.Message);
            }
        }
        /// <summary>
        /// Runs off the UI thread. It stops after 8 s in total, after 2 s with no packet, or as
        /// soon as CmdToArg reports a confirmed command.
        /// </summary>
        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            string recvstr;
            int bytes;
            byte[] revdbyte = new byte[1024];

            int worker_start = Environment.TickCount;
            int recvmark = Environment.TickCount;

            while (Environment.TickCount < (worker_start + 8000))
            {
                try
                {
                    // The quiet-time check runs only between receives, so a blocked ReceiveFrom
                    // can hold a pass for up to the 5 s socket timeout.
                    if (Environment.TickCount > (recvmark + 2000))
                    {
                        break;
                    }
                    bytes = 0;
                    bytes = uClient.ReceiveFrom(revdbyte, ref uIP);
                    if (bytes > 0)
                    {
                        recvstr = Encoding.UTF8.GetString(revdbyte, 0, bytes);
                        // CmdToArg writes UdpModule, recvindex, time_start and IsRespCmdOK from
                        // this thread.
                        bool retvalue = CmdToArg(recvstr);
                        // Any readable packet, even one CmdToArg rejects, restarts the 2 s quiet
                        // timer.
                        recvmark = Environment.TickCount;
                        if (retvalue)
                        {
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // Timeouts and other receive errors are ignored, so the loop ends only on time
                    // or on a confirmed reply.
                    ;
                }

                Thread.Sleep(1);
            }
            // Always set, so RunWorkerCompleted always sees Cancelled as true; the exchange ends
            // by the timing checks there.
            e.Cancel = true;
        }

        /// <summary>
        /// Decides whether to stop or keep listening. It restarts the worker from here, which
        /// BackgroundWorker permits because the worker is no longer busy at this point. The last
        /// command sent chooses the branch. Codes 64 and 65 fall into neither branch, so for them
        /// only the row-count check runs.
        /// </summary>
        private void BackgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The buttons act on the selected row, so they come back only when the list has one;
            // a search keeps them off until it ends.
            if (e.Cancelled && USearch_DGV.Rows.Count > 0)
            {
                SET_UDP_UI(1);
                this.Cursor = Cursors.Default;
            }

            if (cmdstr.IndexOf(",60", StringComparison.OrdinalIgnoreCase) > 0
                || cmdstr.IndexOf(",00", StringComparison.OrdinalIgnoreCase) > 0)
            {
               // Each new or repeated device reply resets time_start, so a search ends only after
               // 4 s without any reply.
               if(Environment.TickCount > (time_start + 4000))
                {
                    Usearch_Btn.Enabled = true;
                    this.Cursor = Cursors.Default;
                    if (uClient != null)
                    {
                        uClient.Close();
                    }
                    // With devices found, the grid is built from UdpModule. With none found, only
                    // Search and the adapter list come back.
                    if (recvindex > 0)
                    {
                        USearch_DGV_ADD();
                        SET_UDP_UI(1);
                    }
                    else
                    {
                        USearch_DGV.Rows.Clear();
                        EthInterface_CB.Enabled = true;
                    }
                   
                }
               else
               {
                   BackgroundWorker1.RunWorkerAsync();
               }
            }
            else if (cmdstr.IndexOf(",61", StringComparison.OrdinalIgnoreCase) > 0)
            {
                // A network-setting command waits up to 10 s from the send for confirmation, and
                // restarts the worker until then.
                if (Environment.TickCount > (time_start + 10000))
                {
                    if (uClient != null)
                    {
                        uClient.Close();
                    }
                    IsRespCmdOK = false;
                    SET_UDP_UI(1);
                    this.Cursor = Cursors.Default;
                    label2.Text = string.Format("Network Setting Error");
                }
                else
                {
                    if (IsRespCmdOK)
                    {
                        if (uClient != null)
                        {
                            uClient.Close();
                        }
                        IsRespCmdOK = false;
                        SET_UDP_UI(1);
                        this.Cursor = Cursors.Default;
                        // The grid is updated only after the device confirmed the change; the row
                        // is taken from the grid's current row.
                        Set_USearch_DGV();
                        label2.Text = string.Format("Network Setting OK !!");
                    }
                    else
                    {
                        // No answer yet: listen again until the ten seconds are up.
                        BackgroundWorker1.RunWorkerAsync();
                    }
                }

            }
        }

        /// <summary>
        /// Splits a reply on '=', ',', CR and LF, so keys and values become separate tokens. For
        /// example, "LANNOTRA7188E,60,NAME=A,MAC=X" becomes [LANNOTRA7188E, 60, NAME, A, MAC, X],
        /// and the value of a key is the token right after it. Returns true only for a confirmed
        /// 61, 62 or 63 reply.
        /// </summary>
        private bool CmdToArg(string respstr)
        {
            bool retvalue = false;
            string[] strbuff = respstr.Split(new Char[] { '=', ',', '\r', '\n' });

            // Replies with fewer than 6 tokens, or without the same prefix the commands use, are
            // ignored.
            if (strbuff.Length < 6)
            {
                return false;
            }

            if (string.Compare(strbuff[0], "LANNOTRA7188E") != 0)
            {
                return false;
            }

            int index_name = 0;
            int index_alias = 0;
            int index_dhcp = 0;
            int index_ip = 0;
            int index_mask = 0;
            int index_gateway = 0;
            int index_mac = 0;
            int index_fwver = 0;
            int index_sdcard = 0;
            int index_batt = 0;

            // Code 60 is a search reply; its fields are read by key, so their order in the reply
            // does not matter.
            if (string.Compare(strbuff[1], "60") == 0)
            {
                for (int i = 0; i < strbuff.Length; i++)
                {
                    if (strbuff[i].ToUpper() == "MAC")
                    {
                        index_mac = i;
                    }
                }

                // A MAC already in the list only refreshes time_start, so repeated replies keep
                // the search open without adding a row.
                for (int i = 0; i < recvindex; i++)
                {
                    if (strbuff[index_mac + 1].ToUpper() == UdpModule[i].str_macaddr)
                    {
                        time_start = Environment.TickCount;
                        return false;
                    }
                }
                for (int i = 0; i < strbuff.Length; i++)
                {
                    if (strbuff[i].ToUpper() == "NAME")
                    {
                        index_name = i;
                    }
                    else if (strbuff[i].ToUpper() == "ALIAS")
                    {
                        index_alias = i;
                    }
                    else if (strbuff[i].ToUpper() == "DHCP")
                    {
                        index_dhcp = i;
                    }
                    else if (strbuff[i].ToUpper() == "IP")
                    {
                        index_ip = i;
                    }
                    else if (strbuff[i].ToUpper() == "MASK")
                    {
                        index_mask = i;
                    }
                    else if (strbuff[i].ToUpper() == "GATEWAY")
                    {
                        index_gateway = i;
                    }
                    else if (strbuff[i].ToUpper() == "FWVER")
                    {
                        index_fwver = i;
                    }
                    else if (strbuff[i].ToUpper() == "SDCARD")
                    {
                        index_sdcard = i;
                    }
                    else if (strbuff[i].ToUpper() == "BATT")
                    {
                        index_batt = i;
                    }
                }

                UdpModule[recvindex].Name = strbuff[index_name + 1];
                UdpModule[recvindex].Alias = strbuff[index_alias + 1];
                UdpModule[recvindex].FWver = strbuff[index_fwver + 1];
                UdpModule[recvindex].str_ipaddr = strbuff[index_ip + 1];
                UdpModule[recvindex].str_mask = strbuff[index_mask + 1];
                UdpModule[recvindex].str_gateway = strbuff[index_gateway + 1];
                // MACs are stored in upper case so the duplicate check above is case-insensitive.
                UdpModule[recvindex].str_macaddr = strbuff[index_mac + 1].ToUpper();

                // DHCP
                if (strbuff[index_dhcp + 1] == "0")
                {
                    UdpModule[recvindex].dhcp_en = false;
                }
                else if (strbuff[index_dhcp + 1] == "1")
                {
                    UdpModule[recvindex].dhcp_en = true;
                }

                // SD card
                if (strbuff[index_sdcard + 1] != "0" && strbuff[index_sdcard + 1] != "1")
                {
                    UdpModule[recvindex].sdcard_status = null;
                }
                else
                {
                    UdpModule[recvindex].sdcard_status = strbuff[index_sdcard + 1];
                }

                // Battery
                if (strbuff[index_batt + 1] != "0" && strbuff[index_batt + 1] != "1")
                {
                    UdpModule[recvindex].batt_status = null;
                }
                else
                {
                    UdpModule[recvindex].batt_status = strbuff[index_batt + 1];
                }
                recvindex++;
                time_start = Environment.TickCount;
                // A search reply never ends the worker loop; only the quiet and total timers do.
                retvalue = false;
            }
            else if (string.Compare(strbuff[1], "61") == 0)
            {
                // Confirmation needs token 3 to appear somewhere in the last sent command,
                // case-insensitively, and token 4 to read OK.
                if (cmdstr.IndexOf(strbuff[3], StringComparison.OrdinalIgnoreCase) >= 0 && strbuff[4].ToUpper() == "OK")
                {
                    IsRespCmdOK = true;
                }
                retvalue = IsRespCmdOK;

            }
            else if (string.Compare(strbuff[1], "62") == 0)
            {
                if (cmdstr.IndexOf(strbuff[3], StringComparison.OrdinalIgnoreCase) >= 0 && strbuff[4].ToUpper() == "OK")
                {
                    IsRespCmdOK = true;
                }
                retvalue = IsRespCmdOK;
            }
            else if (string.Compare(strbuff[1], "63") == 0)
            {
                // Code 63 is confirmed by RTC in token 4 instead of OK.
                if (cmdstr.IndexOf(strbuff[3], StringComparison.OrdinalIgnoreCase) >= 0 && strbuff[4].ToUpper() == "RTC")
                {
                    IsRespCmdOK = true;
                }
                retvalue = IsRespCmdOK;
            }
            else if (string.Compare(strbuff[1], "80") == 0)
            {
                for (int i = 0; i < strbuff.Length; i++)
                {
                    if (strbuff[i].ToUpper() == "MAC")
                    {
                        index_mac = i;
                    }
                }

                for (int i = 0; i < recvindex; i++)
                {
                    if (strbuff[index_mac + 1].ToUpper() == UdpModule[i].str_macaddr)
                    {
                        time_start = Environment.TickCount;
                        return false;
                    }
                }
                for (int i = 0; i < strbuff.Length; i++)
                {
                    if (strbuff[i].ToUpper() == "NAME")
                    {
                        index_name = i;
                    }
                    else if (strbuff[i].ToUpper() == "ALIAS")
                    {
                        index_alias = i;
                    }
                    else if (strbuff[i].ToUpper() == "DHCP")
                    {
                        index_dhcp = i;
                    }
                    else if (strbuff[i].ToUpper() == "IP")
                    {
                        index_ip = i;
                    }
                    else if (strbuff[i].ToUpper() == "MASK")
                    {
                        index_mask = i;
                    }
                    else if (strbuff[i].ToUpper() == "GATEWAY")
                    {
                        index_gateway = i;
                    }
                    else if (strbuff[i].ToUpper() == "VER")
                    {
                        index_fwver = i;
                    }
                }

                UdpModule[recvindex].Name = strbuff[index_name + 1];
                UdpModule[recvindex].Alias = strbuff[index_alias + 1];
                UdpModule[recvindex].FWver = strbuff[index_fwver + 1];
                UdpModule[recvindex].str_ipaddr = strbuff[index_ip + 1];
                UdpModule[recvindex].str_mask = strbuff[index_mask + 1];
                UdpModule[recvindex].str_gateway = strbuff[index_gateway + 1];
                UdpModule[recvindex].str_macaddr = strbuff[index_mac + 1].ToUpper();

                recvindex++;
                time_start = Environment.TickCount;
                retvalue = false;
            }

            return retvalue;
        }

        /// <summary>
        /// Writes the confirmed settings from tempUdpModule into the selected slot and redraws the
        /// first seven cells of that row. Version, SD card and battery cells are left as they were.
        /// </summary>
        private void Set_USearch_DGV()
        {
            int index = USearch_DGV.CurrentRow.Index;
            UdpModule[index].Alias = tempUdpModule.Alias;
            UdpModule[index].str_ipaddr = tempUdpModule.str_ipaddr;
            UdpModule[index].str_mask = tempUdpModule.str_mask;
            UdpModule[index].str_gateway = tempUdpModule.str_gateway;
            Array.Copy(tempUdpModule.ipaddr, 0, UdpModule[index].ipaddr, 0, 4);
            Array.Copy(tempUdpModule.mask, 0, UdpModule[index].mask, 0, 4);
            Array.Copy(tempUdpModule.gateway, 0, UdpModule[index].gateway, 0, 4);
            UdpModule[index].dhcp_en = tempUdpModule.dhcp_en;

            int i = 0;

            // Even rows in 1-based counting get WhiteSmoke; for example, index 1 is row 2 and is
            // shaded.
            if (((index + 1) % 2) == 0)
            {
                USearch_DGV.Rows[index].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            }
            else
            {
                USearch_DGV.Rows[index].DefaultCellStyle.BackColor = Color.Empty;
            }

            USearch_DGV.Rows[index].Cells[i].ToolTipText = "Double Click to open \"Network Settings window\"!";
            USearch_DGV.Rows[index].Cells[i++].Value = UdpModule[index].Name;
            USearch_DGV.Rows[index].Cells[i].ToolTipText = "Double Click to open \"Network Settings window\"!";
            USearch_DGV.Rows[index].Cells[i++].Value = UdpModule[index].Alias;
            USearch_DGV.Rows[index].Cells[i].ToolTipText = "Double Click to open \"Network Settings window\"!";
            USearch_DGV.Rows[index].Cells[i++].Value = UdpModule[index].str_ipaddr;
            USearch_DGV.Rows[index].Cells[i].ToolTipText = "Double Click to open \"Network Settings window\"!";
            USearch_DGV.Rows[index].Cells[i++].Value = UdpModule[index].str_mask;
            USearch_DGV.Rows[index].Cells[i].ToolTipText = "Double Click to open \"Network Settings window\"!";
            USearch_DGV.Rows[index].Cells[i++].Value = UdpModule[index].str_gateway;
            USearch_DGV.Rows[index].Cells[i].ToolTipText = "Double Click to open \"Network Settings window\"!";
            USearch_DGV.Rows[index].Cells[i++].Value = UdpModule[index].str_macaddr;
            USearch_DGV.Rows[index].Cells[i].ToolTipText = "Double Click to open \"Network Settings window\"!";
            if (!UdpModule[index].dhcp_en)
            {
                USearch_DGV.Rows[index].Cells[i++].Value = "OFF"; ;
            }
            else if (UdpModule[index].dhcp_en)
            {
                USearch_DGV.Rows[index].Cells[i++].Value = "ON"; ;
            }

            USearch_DGV.Refresh();
        }

        /// <summary>
        /// Rebuilds the whole grid from slots 0 to recvindex-1, then turns each slot's text fields
        /// into its byte arrays.
        /// </summary>
        private void USearch_DGV_ADD()
        {
            if (recvindex > 0)
            {
                USearch_DGV.Rows.Clear();
                // Adds recvindex empty rows at once; the cells are then filled in column order
                // Name, Alias, IP, Mask, Gateway, MAC, DHCP, VER, SD card, battery.
                USearch_DGV.Rows.Add(recvindex);
                for (int i = 0; i < recvindex; i++)
                {
                    int j = 0;

                    // Color setting.
                    if (((i + 1) % 2) == 0)
                    {
                        USearch_DGV.Rows[i].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                    }
                    else
                    {
                        USearch_DGV.Rows[i].DefaultCellStyle.BackColor = Color.Empty;
                    }
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    USearch_DGV.Rows[i].Cells[j++].Value = UdpModule[i].Name;
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    USearch_DGV.Rows[i].Cells[j++].Value = UdpModule[i].Alias;
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    USearch_DGV.Rows[i].Cells[j++].Value = UdpModule[i].str_ipaddr;
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    USearch_DGV.Rows[i].Cells[j++].Value = UdpModule[i].str_mask;
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    USearch_DGV.Rows[i].Cells[j++].Value = UdpModule[i].str_gateway;
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    USearch_DGV.Rows[i].Cells[j++].Value = UdpModule[i].str_macaddr;
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    if (!UdpModule[i].dhcp_en)
                    {
                        USearch_DGV.Rows[i].Cells[j++].Value = "OFF"; ;
                    }
                    else if (UdpModule[i].dhcp_en)
                    {
                        USearch_DGV.Rows[i].Cells[j++].Value = "ON";
                    }
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    USearch_DGV.Rows[i].Cells[j++].Value = UdpModule[i].FWver ;
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    // Status "1" shows the green image, "0" the red one, and null the none image.
                    if (UdpModule[i].sdcard_status == "1")
                    {
                        USearch_DGV.Rows[i].Cells[j++].Value = Resources.ledgreen;
                    }
                    else if (UdpModule[i].sdcard_status == "0")
                    {
                        USearch_DGV.Rows[i].Cells[j++].Value = Resources.ledred;
                    }
                    else if (UdpModule[i].sdcard_status == null)
                    {
                        USearch_DGV.Rows[i].Cells[j++].Value = Resources.none;
                    }
                    USearch_DGV.Rows[i].Cells[j].ToolTipText = "Double Click to open \"Network Settings window\"!";
                    if (UdpModule[i].batt_status == "1")
                    {
                        USearch_DGV.Rows[i].Cells[j++].Value = Resources.ledgreen;
                    }
                    else if (UdpModule[i].batt_status == "0")
                    {
                        USearch_DGV.Rows[i].Cells[j++].Value = Resources.ledred;
                    }
                    else if (UdpModule[i].batt_status == null)
                    {
                        USearch_DGV.Rows[i].Cells[j++].Value = Resources.none;
                    }

                    string[] ipaddrstrspilt = UdpModule[i].str_ipaddr.Split(new char[] { '.' });
                    UdpModule[i].ipaddr = Array.ConvertAll<string, Byte>(ipaddrstrspilt, Byte.Parse);

                    string[] maskstrspilt = UdpModule[i].str_mask.Split(new char[] { '.' });
                    UdpModule[i].mask = Array.ConvertAll<string, Byte>(maskstrspilt, Byte.Parse);

                    string[] gatewaystrspilt = UdpModule[i].str_gateway.Split(new char[] { '.' });
                    UdpModule[i].gateway = Array.ConvertAll<string, Byte>(gatewaystrspilt, Byte.Parse);

                    // The MAC text is split on ':' and each part is read as hex into the existing
                    // 6-byte buffer; for example, "0A" becomes 10.
                    string[] macstrspilt = UdpModule[i].str_macaddr.Split(new char[] { ':' });
                    for (int k = 0; k < 6; k++)
                    {
                        UdpModule[i].macaddr[k] = Convert.ToByte(macstrspilt[k], 16);
                    }
                }
                DevTotalCnt_LB.Text = recvindex.ToString();
            }
        }

        /// <summary>
        /// Opens the same dialog as a double click, for the current cell, so both paths share one
        /// code path.
        /// </summary>
        private void UNET_Btn_Click(object sender, EventArgs e)
        {
            int ColIndex = USearch_DGV.CurrentCell.ColumnIndex;
            int RowIndex = USearch_DGV.CurrentRow.Index;
            DataGridViewCellEventArgs btn = new DataGridViewCellEventArgs(ColIndex, RowIndex);
            USearch_DGV_CellContentDoubleClick(null, btn);
        }

        /// <summary>
        /// Opens the Network Settings dialog for the clicked row. On OK, it sends either a MAC
        /// change (64) or a network change (61) and waits for confirmation. Clicks on header cells,
        /// where an index is -1, are ignored.
        /// </summary>
        private void USearch_DGV_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // The reply socket is bound before the dialog opens, so it is ready when the
                // command is sent.
                UDP_SERVER_INIT();
                this.Cursor = Cursors.AppStarting;

                // The dialog gets a copy with fresh byte arrays, so edits in it cannot change the
                // list entry before the device confirms.
                UsearchModule module = new UsearchModule
                {
                    Name = UdpModule[e.RowIndex].Name,
                    Alias = UdpModule[e.RowIndex].Alias,
                    FWver = UdpModule[e.RowIndex].FWver,
                    str_ipaddr = UdpModule[e.RowIndex].str_ipaddr,
                    str_mask = UdpModule[e.RowIndex].str_mask,
                    str_gateway = UdpModule[e.RowIndex].str_gateway,
                    str_macaddr = UdpModule[e.RowIndex].str_macaddr,

                    ipaddr = new byte[4],
                    mask = new byte[4],
                    gateway = new byte[4],
                    macaddr = new byte[6],
                    dhcp_en = UdpModule[e.RowIndex].dhcp_en
                };
                Array.Copy(UdpModule[e.RowIndex].ipaddr, 0, module.ipaddr, 0, 4);
                Array.Copy(UdpModule[e.RowIndex].mask, 0, module.mask, 0, 4);
                Array.Copy(UdpModule[e.RowIndex].gateway, 0, module.gateway, 0, 4);
                Array.Copy(UdpModule[e.RowIndex].macaddr, 0, module.macaddr, 0, 6);

                NetworkSetting NWinbox = new NetworkSetting(module, e.RowIndex);

                if (NWinbox.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's result goes into tempUdpModule, and Set_USearch_DGV applies it
                    // only after a confirmed reply.
                    NWinbox.WriteSetting(ref tempUdpModule);
                    NWinbox.Close();
                    IsRespCmdOK = false;

                    if (tempUdpModule.setmac_en)
                    {
                        GenerateCmd(tempUdpModule, 64, out cmdstr);
                    }
                    else
                    {
                        GenerateCmd(tempUdpModule, 61, out cmdstr);
                    }
                    usearch_send(cmdstr);
                }
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here on both paths.
                NWinbox.Dispose();
                this.Cursor = Cursors.Default;
            }
        }

        private void USearch_DGV_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                USearch_DGV_CellContentDoubleClick(null, e);
            }
        }

        #endregion

        /// <summary>
        /// Starts the configuration tool from the application folder, passing the selected device's
        /// address only when it parses as IPv4. Any failure to start it shows the not-found
        /// message.
        /// </summary>
        private void UCFG_Btn_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process cmd = new System.Diagnostics.Process();
            try
            {
                cmd.StartInfo.FileName = System.IO.Path.Combine(Application.StartupPath, "ConFiguration_Tool.exe");
                IPAddress cfgAddr;
                if (IPAddress.TryParse(UdpModule[USearch_DGV.CurrentRow.Index].str_ipaddr, out cfgAddr)
                    && cfgAddr.AddressFamily == AddressFamily.InterNetwork)
                {
                    cmd.StartInfo.Arguments = cfgAddr.ToString();
                }
                cmd.Start();
                // Close only frees this Process object; the started tool keeps running.
                cmd.Close();
            }
            catch
            {
                MessageBox.Show(@"ConFiguration_Tool.exe was not found", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends code 65 to the selected device with REBOOT=1 and FACTORY=0; only the MAC is needed
        /// to address it.
        /// </summary>
        private void RST_Btn_Click(object sender, EventArgs e)
        {
            UsearchModule module = new UsearchModule()
            {
                str_macaddr = UdpModule[USearch_DGV.CurrentRow.Index].str_macaddr,
                factory_en = false,
                reboot_en = true
            };
            IsRespCmdOK = false;
            GenerateCmd(module, 65, out cmdstr);
            usearch_send(cmdstr);
        }

        /// <summary>
        /// Same as reboot, but with FACTORY=1 and REBOOT=0.
        /// </summary>
        private void FACTORY_Btn_Click(object sender, EventArgs e)
        {
            UsearchModule module = new UsearchModule()
            {
                str_macaddr = UdpModule[USearch_DGV.CurrentRow.Index].str_macaddr,
                factory_en = true,
                reboot_en = false
            };
            IsRespCmdOK = false;
            GenerateCmd(module, 65, out cmdstr);
            usearch_send(cmdstr);
        }
    }
}
