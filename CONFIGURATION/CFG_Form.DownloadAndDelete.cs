/*
 * Drives the SD-card tab. It walks the checked nodes of the file tree to delete folders and files,
 * or to convert or queue them. It also runs the queued remote downloads one file at a time. Remote
 * picks are written to a hidden DLIST.ini and mirrored in RDL.dt; Set_SDDL_ListView resets
 * RDL.DLFileCnt, and RDL_BTN_Click starts a DownloadFile_TCP thread for that entry. Timer2_Tick
 * polls the flags that worker threads raise in SD and RDL, marks the finished row and calls
 * RDL_BTN_Click again until the count from the list file is reached. A UDP path fetches a file in
 * chunks of g_PerFileCnt packets: RDL_UDP_Data_Setting sizes the buffers, IsDataReady announces
 * the file and starts RDLWorker, and RDLWorker_RunWorkerCompleted saves, retries or merges the
 * chunks.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using System.Net;
using ARLIB;


namespace CONFIGURATION
{
	public partial class CFG_Form : Form
	{
        /// <summary>
        /// Recursively visits the children of node and acts on each checked one, according to
        /// SD.Click_Delete, SD.Click_Download and whether SD.str_Drive is "Remote Drive". An
        /// unchecked child is skipped together with its whole subtree.
        /// </summary>
        private void CheckNode(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                // A checked folder is deleted on disk or deleted file by file on the remote card;
                // any other combination, such as downloading, descends into it so the file rules
                // below apply to each checked child.
                if ((child.Checked) && (child.Nodes.Count > 0))
                {
                    // A delete on disk needs the module disconnected and a drive other than the
                    // remote one; the remote case needs the opposite of both. A mixed state, such
                    // as connected while a local drive is chosen, falls through to the recursion.
                    if ((SD.Click_Delete) && (!IsModuleConnOK) && (SD.str_Drive != "Remote Drive"))
                    {
                        // The tree FullPath is appended to SD.str_Drive with no separator added,
                        // and true makes the delete remove everything below the folder.
                        Directory.Delete(SD.str_Drive + child.FullPath, true);
                    }
                    else if ((SD.Click_Delete) && (IsModuleConnOK) && (SD.str_Drive == "Remote Drive"))
                    {
                        //Delete File functions   
                        RemoteDeleteFileByTreeNode(child);
                    }
                    else
                    {
                        CheckNode(child);
                    }
                }
                else if ((child.Checked) && (child.Nodes.Count == 0)) //if childnodes aren't there
                {
                    // FullPath joins the node texts of all levels, so the extension tests below
                    // match ".ar" or ".txt" anywhere in the folder or file text, not only at the
                    // end.
                    string mypath = child.FullPath;
                    // On the remote drive, both .ar and .txt files can be queued or deleted; on
                    // any other drive, only .ar files are handled.
                    if ((IsModuleConnOK) && (SD.str_Drive == "Remote Drive"))
                    {
                        /***Remote Drive***/
                        if ((mypath.IndexOf(".ar", StringComparison.OrdinalIgnoreCase) >= 0))
                        {
                            // Queuing only appends an entry to DLIST.ini and RDL.dt; the transfer
                            // starts later, from Timer2_Tick through Set_SDDL_ListView.
                            if (SD.Click_Download)
                            {
                                //update download list
                                SetDownloadListFile(1, child);
                            }
                            if (SD.Click_Delete)
                            {
                                //remote delete file  
                                RemoteDeleteFileByTreeNode(child);
                            }
                        }
                        else if (mypath.IndexOf(".txt", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Same two actions as for .ar files; the path is tested for ".ar"
                            // first, so a path containing both goes through the branch above.
                            if (SD.Click_Download)
                            {
                                //update download list
                                SetDownloadListFile(1, child);
                            }
                            if (SD.Click_Delete)
                            {
                                //remote delete file  
                                RemoteDeleteFileByTreeNode(child);
                            }
                        }
                    }
                    else
                    {
                        /*** Other Drive ***/
                        string myvol = SD.str_Drive + mypath;
                        // A local .ar file is converted straight from the drive rather than
                        // queued, and when both flags are set it is converted before it is
                        // deleted.
                        if ((mypath.IndexOf(".ar", StringComparison.OrdinalIgnoreCase) >= 0))
                        {
                            if (SD.Click_Download)
                            {
                                ConverAR2Docu(myvol);
                            }
                            if (SD.Click_Delete)
                            {
                                File.Delete(myvol);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Maintains the hidden download list file in the program folder, together with RDL.dt and
        /// the list view. Mode 0 starts a fresh list: the file is recreated, the counter and tables
        /// are cleared, and the MAC and planned file count are written. Mode 1 appends the dtRSD
        /// row whose "P_ID,My_ID" pair equals the node Name; other modes only make sure the file
        /// exists.
        /// </summary>
        private void SetDownloadListFile(int mode, TreeNode mynode)
        {
            //创建文件
            string fileName = Application.StartupPath + @"\DLIST.ini";
            // The old list is discarded only when starting over; in mode 1 an existing file is
            // kept, so entries accumulate.
            if ((File.Exists(fileName)) && (mode == 0))
            {
                File.Delete(fileName);
            }
            if (!File.Exists(fileName))
            {
                // An empty file is created so the INI writes below have a file to update.
                FileStream fs = new FileStream(fileName, FileMode.Create);
                fs.Flush();
                fs.Close();
            }
            Ini.IniFile DListIni = new Ini.IniFile(fileName);
            FileInfo fi = new FileInfo(fileName);
            // Assigning Hidden replaces every other attribute of the file with that single one.
            fi.Attributes = FileAttributes.Hidden;
            if (mode == 0)
            {
                RDL.DLFileCnt = 0;
                SDDL_ListView.Items.Clear();
                RDL.dt.Clear();
                DListIni.IniWriteValue("DEVICE", "MAC", str_macaddr);
                // COUNT is copied from the label text; RDL_BTN_Click parses it with
                // Convert.ToInt32 and reads keys F000 up to COUNT minus one, so it has to match
                // the number of entries written in mode 1.
                DListIni.IniWriteValue("LIST", "COUNT", SelFileCnt_LB.Text);
            }
            else if (mode == 1)
            {
                foreach (DataRow rows in dtRSD.Rows)
                {
                    // The comparison ties a tree node back to its dtRSD row through the node Name,
                    // which must hold the parent ID and own ID joined by a comma.
                    if ((rows["P_ID"].ToString() + "," + rows["My_ID"].ToString()) == mynode.Name)
                    {
                        // Both IDs become zero-based indices: with P_ID 2, My_ID 15 and RDL.DirNum
                        // 10, the folder index is 1 and the file index 4. Convert.ToInt16 throws
                        // OverflowException for IDs outside the Int16 range.
                        int file_idx = Convert.ToInt16(rows["My_ID"]) - RDL.DirNum - 1;
                        int dir_idx = Convert.ToInt16(rows["P_ID"]) - 1;
                        // For that example and a name A.ar, the entry reads "0001,0004,A.ar".
                        // RDL_BTN_Click reads the two indices back at fixed offsets 0 and 5, so
                        // the four-digit padding must stay.
                        string listdata = dir_idx.ToString("D4") + "," + file_idx.ToString("D4") + "," + rows["My_NAME"].ToString();
                        // Keys run F000, F001 and so on. Here RDL.DLFileCnt counts written
                        // entries; Set_SDDL_ListView resets it to 0 before it becomes the index of
                        // the file being downloaded.
                        DListIni.IniWriteValue("LIST", "F" + RDL.DLFileCnt.ToString("D3"), listdata);
                        RDL.DLFileCnt++;
                        // Only the first parenthesized part is cut out. "LOG(3)\A.ar (12KB)" has
                        // "(3)" at indexes 3 to 5 and becomes "LOG\A.ar (12KB)", the shape
                        // RDL_BTN_Click splits on '\' and '(' to get "LOG" and "A.ar".
                        if (mynode.FullPath.Contains("("))
                        {
                            string s = mynode.FullPath;
                            int start = s.IndexOf("(");
                            int end = s.IndexOf(")");
                            s = s.Remove(start, end - start + 1);
                            // Rows.Add fills the columns by position. CNT receives the count after
                            // the increment, so the first row shows 1, while later code reads the
                            // rows by zero-based position.
                            RDL.dt.Rows.Add(new object[] { RDL.DLFileCnt, rows["My_NAME"], s, rows["My_Size"], "Idle" });
                        }
                        else
                        {
                            RDL.dt.Rows.Add(new object[] { RDL.DLFileCnt, rows["My_NAME"], mynode.FullPath, rows["My_Size"], "Idle" });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends remote delete commands for a checked folder's children or for a single file node.
        /// The folder name is the node text up to the first '\' or '(', and the file name is the
        /// text up to the first space, so "LOG(3)" with child "A.ar (12KB)" deletes A.ar in LOG.
        /// </summary>
        private void RemoteDeleteFileByTreeNode(TreeNode myNode)
        {
            string dirname = "";
            string filename = "";
            if((myNode.Checked)&&(myNode.Nodes.Count > 0))
            {                           
                // Every child is deleted whether or not it is itself checked, with a 500 ms pause
                // after each command.
                for (int i = 0; i < myNode.Nodes.Count; i++)
                { 
                    dirname = myNode.Text.Split(new char[] { '\\', '(' })[0];
                    // A child text without a space makes IndexOf return -1, and Substring then
                    // throws ArgumentOutOfRangeException.
                    filename = myNode.Nodes[i].Text.Substring(0, myNode.Nodes[i].Text.IndexOf(" "));
                    ARCONN.AR_SdCard_DeleteFile(apisock, dirname, filename);
                    Thread.Sleep(500);
                }
            }
            else
            {
                // A file node takes its folder from its parent, so a node with no parent throws
                // NullReferenceException here.
                dirname = myNode.Parent.Text.Split(new char[] { '\\', '(' })[0];
                filename = myNode.Text.Substring(0, myNode.Text.IndexOf(" "));
                ARCONN.AR_SdCard_DeleteFile(apisock, dirname, filename);
            }
        }

        /// <summary>
        /// Builds and sends a delete request for one file. The payload is a two-byte big-endian
        /// length, one length byte per name, the name bytes and a trailing XOR byte; for "LOG" and
        /// "A.ar" that is 2+1+1+3+4+1 = 12 bytes. The result is true only when the reply is
        /// non-empty and contains "command ok" in any letter case.
        /// </summary>
        private bool RemoteDeleteFile(string dirname, string filename)
        {
            // The handler is switched to 1 before the exchange and back to 0 after it; both calls
            // belong together around Cmd_send_recv.
            Switch_LWIP_HANDLER(1);
            bool ret = true;
            byte[] buf = new byte[50];
            int recv_len = 0;

            // Lengths are counted in characters and stored as single bytes, and the copies below
            // take that many bytes from the Encoding.Default output. Names are therefore expected
            // to be at most 255 characters, with one byte per character.
            byte dirname_size = (byte)dirname.Length;
            byte filename_size = (byte)filename.Length;
            ushort payload_len = (ushort)(2 + 1 + 1 + dirname_size + filename_size + 1);
            byte[] payload = new byte[payload_len];
            int payload_field_pos = 0;

            payload[0] = (byte)((payload_len & 0xFF00) >> 8);// Payload Length    
            payload[1] = (byte)((payload_len & 0x00FF));
            payload_field_pos = 2;
            payload[payload_field_pos] = (byte)(dirname.Length);
            payload_field_pos = 3;
            payload[payload_field_pos] = (byte)(filename.Length);
            payload_field_pos = 4;
            Array.Copy(Encoding.Default.GetBytes(dirname), 0, payload, payload_field_pos, dirname_size);
            payload_field_pos = 4 + dirname_size;
            Array.Copy(Encoding.Default.GetBytes(filename), 0, payload, payload_field_pos, filename_size);

            // The last byte starts at zero, so after the loop it holds the XOR of every preceding
            // byte, length bytes included.
            for (int i = 0; i < (payload_len - 1); i++)//Checksum Parity
            {
                payload[payload_len - 1] ^= payload[i];
            }

            // The reply decides the result. A failed send that received nothing ends as false
            // through the recv_len test below.
            if (!Cmd_send_recv(false, 0xD004, 0, payload, payload_len, ref buf, ref recv_len))
            { ret = false; }
            if (recv_len > 0)
            {
                if (Encoding.Default.GetString(buf).IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                ret = false;
            }

            Switch_LWIP_HANDLER(0);
            return ret;
        }

        /// <summary>
        /// Runs on the UI thread and polls state that other threads set. Each SD flag is cleared as
        /// soon as it is seen, so its follow-up work happens once per raise.
        /// </summary>
        private void Timer2_Tick(object sender, EventArgs e)
		{
            // Only index 1 of the drive list copies its text into SD.str_Drive; other selections
            // leave the stored drive as it was.
            if (DriveSD_CB.SelectedIndex == 1)
            {
                SD.str_Drive = DriveSD_CB.Text;
            }
            ConvFileCnt_LB.Text = SD.ConvCnt.ToString(); //AR file convert count
            LoadSDFileList_LB.Text = g_LoadSDFileList; //AR File total count

            // When a convert or delete pass finishes, a remote download request turns the queued
            // rows into the download list and starts the first file. A delete request reloads the
            // drive after blocking the UI thread for one second, so the tree shows what is left.
            if (SD.ConvertAR2DocuOK)
            {
                SD.ConvertAR2DocuOK = false;
                this.Cursor = Cursors.Default;
                SET_SD_tabPg_UI(1);
                if ((IsModuleConnOK) && (SD.str_Drive == "Remote Drive") && (SD.Click_Download))
                {
                    SD.Click_Download = false;
                    Set_SDDL_ListView();
                }
                if (SD.Click_Delete)
                {
                    SD.Click_Delete = false;
                    Thread.Sleep(1000);
                    DriveSD_CB_SelectedIndexChanged(null, null);
                }
            }

            // A new file listing rebuilds the tree. The remote builder is used when the module is
            // connected and the last drive entry is selected, and that case also enables the
            // overwrite and auto-delete buttons.
            if (SD.GetDriveFileInfoOK)
            {
                SD.GetDriveFileInfoOK = false;
                if ((IsModuleConnOK) && (DriveSD_CB.SelectedIndex == (DriveSD_CB.Items.Count - 1)))
                {
                    SDInfo_TreeV.Nodes.Clear();
                    TreeNode tn = new TreeNode();
                    RemoteTreeBuild(0, tn);
                    OverWriteSD_BTN.Enabled = true;
                    AutoDelSD_BTN.Enabled = true;
                    GetOverWrite_Del_SD_New();
                }
                else
                {
                    SDInfo_TreeV.Nodes.Clear();
                    TreeNode n = new TreeNode();
                    TreeBuild(0, n);
                }
                this.Cursor = Cursors.Default;
                SET_SD_tabPg_UI(1);
            }

            // RDL.percent is written by the download thread or the UDP completion handler and
            // shown here with two decimals; the cast truncates it for the bar, so 57.89 shows as
            // 57.
            SDDL_LB.Text = RDL.percent.ToString("F2") + "%";
            SDDL_PBAR.Value = (int)RDL.percent;
            // Exactly 100 marks the current file done. The percent is reset first so a later tick
            // does not handle the same file twice; then the row is marked Completed, the temporary
            // chunk folder is removed and the next entry is started.
            if (RDL.percent == 100.00)
            {
                RDL.percent = 0.00;
                RDL.dt.Rows[RDL.DLFileCnt]["Status"] = "Completed";
                SDDL_ListView.Items[RDL.DLFileCnt].SubItems[2].Text = RDL.dt.Rows[RDL.DLFileCnt]["Status"].ToString();
                if (Directory.Exists(Application.StartupPath + @"\artmpfile"))
                {
                    Directory.Delete(Application.StartupPath + @"\artmpfile", true);
                }
                // Advancing before the call makes RDL_BTN_Click find the finished file at
                // DLFileCnt - 1, the row its auto-delete step removes from the card.
                RDL.DLFileCnt++;
                RDL_BTN_Click(null, null);
            }
        }

        /// <summary>
        /// Fills the list view from RDL.dt, shows the third tab and starts downloading from the
        /// first row; with no rows, nothing happens.
        /// </summary>
        private void Set_SDDL_ListView()
        {
            if (RDL.dt.Rows.Count > 0)
            {
                ListViewItem li = new ListViewItem();
                SDDL_ListView.Items.Clear();
                foreach (DataRow rows in RDL.dt.Rows)
                {
                    li = SDDL_ListView.Items.Add(rows["CNT"].ToString());
                    li.SubItems.Add(rows["FullPath"].ToString());
                    li.SubItems.Add(rows["Status"].ToString());
                }
                tabControl1.SelectedIndex = 2;

                // From here on, DLFileCnt stops counting queued entries and becomes the zero-based
                // index of the row being downloaded.
                RDL.DLFileCnt = 0;

                RDL_BTN_Click(null, null);

            }
        }

        private void RDLOP_BTN_Click(object sender, EventArgs e)
        {
            SDOP_BTN_Click(null, null);
        }

        /// <summary>
        /// Advances the download queue. Once DLFileCnt reaches the list total, it closes the UDP
        /// socket, optionally deletes the last file from the card, and stops. Otherwise it
        /// optionally deletes the previous file, reads the next entry from DLIST.ini and starts
        /// DownloadFile_TCP on a new thread.
        /// </summary>
        private void RDL_BTN_Click(object sender, EventArgs e)
        {         
            string fileName;
            // DLTotalFileCnt is only assigned further down, from the list file, so this test
            // compares against the value read by the previous call; a total of zero never ends the
            // queue here.
            if ((RDL.DLFileCnt == RDL.DLTotalFileCnt) && (RDL.DLTotalFileCnt > 0))
            {
                label31.Text = RDL.DLFileCnt.ToString();
                if (RDL.uClient != null)
                {
                    if (RDL.uClient.Connected)
                    {
                        RDL.uClient.Shutdown(SocketShutdown.Both);
                    }
                    RDL.uClient.Close();
                }
                //Auto delete
                if (SD.AutoDelSD_SwitchStatus)
                {
                    RDL.dt.Rows[RDL.DLFileCnt - 1]["Status"] = "Deleted";
                    SDDL_ListView.Items[RDL.DLFileCnt - 1].SubItems[2].Text = RDL.dt.Rows[RDL.DLFileCnt - 1]["Status"].ToString();                   
                    // A stored path such as "LOG\A.ar (12KB)" splits into "LOG", "A.ar " and
                    // "12KB)". That gives folder LOG and, from the second-last part cut at its
                    // space, file A.ar.
                    string[] dirfile = RDL.dt.Rows[RDL.DLFileCnt - 1]["FullPath"].ToString().Split(new char[] { '\\', '(' });
                    string dirname = dirfile[0];
                    string filename = dirfile[dirfile.Length - 2].Substring(0, dirfile[dirfile.Length - 2].IndexOf(" "));
                    ARCONN.AR_SdCard_DeleteFile(apisock, dirname, filename);
                }               
                return;
            }

            label31.Text = RDL.DLFileCnt.ToString();
            
            // With auto delete on, each file is removed from the card just before the next one
            // starts; the row before the current index is the one that just completed.
            if ((SD.AutoDelSD_SwitchStatus) && (RDL.DLFileCnt > 0))
            {
                RDL.dt.Rows[RDL.DLFileCnt - 1]["Status"] = "Deleted";           
                SDDL_ListView.Items[RDL.DLFileCnt - 1].SubItems[2].Text = RDL.dt.Rows[RDL.DLFileCnt - 1]["Status"].ToString();
                //根据AR檔名,刪除SD上的原始檔
                string[] dirfile = RDL.dt.Rows[RDL.DLFileCnt - 1]["FullPath"].ToString().Split(new char[] { '\\', '(' });
                string dirname = dirfile[0];
                string filename = dirfile[dirfile.Length - 2].Substring(0, dirfile[dirfile.Length - 2].IndexOf(" "));
                ARCONN.AR_SdCard_DeleteFile(apisock, dirname, filename);
            }
            fileName = Application.StartupPath + @"\DLIST.ini";
            if (File.Exists(fileName))
            {                   
                Ini.IniFile DListIni = new Ini.IniFile(fileName);
                // The total is re-read on every call, so the end test above uses the count written
                // when the list was started.
                RDL.DLTotalFileCnt = Convert.ToInt32(DListIni.IniReadValue("LIST", "COUNT"));
                label32.Text = RDL.DLTotalFileCnt.ToString();
                if (RDL.DLFileCnt < RDL.DLTotalFileCnt)
                {
                    // The first four digits of the entry are the folder index, and the four after
                    // the comma are the file index. Size and names come from the RDL.dt row at the
                    // same zero-based position.
                    string data = DListIni.IniReadValue("LIST", "F" + RDL.DLFileCnt.ToString("D3"));
                    RDL.DirIdx = Convert.ToInt32(data.Substring(0, 4));
                    RDL.FileIdx = Convert.ToInt32(data.Substring(0+5, 4));
                    RDL.Size = Convert.ToUInt32(RDL.dt.Rows[RDL.DLFileCnt]["My_Size"]);
                    string[] dirfile = RDL.dt.Rows[RDL.DLFileCnt]["FullPath"].ToString().Split(new char[] { '\\', '(' });
                    RDL.Foldername = dirfile[0];
                    RDL.Filename = dirfile[dirfile.Length - 2].Substring(0, dirfile[dirfile.Length - 2].IndexOf(" "));
                    RDL.dt.Rows[RDL.DLFileCnt]["Status"] = "Preparing Data";
                    SDDL_ListView.Items[RDL.DLFileCnt].SubItems[2].Text = RDL.dt.Rows[RDL.DLFileCnt]["Status"].ToString();

                    // The transfer runs off the UI thread. Its progress reaches the UI through
                    // RDL.percent and Set_RDL_UI, and Timer2_Tick continues the queue when it sees
                    // 100.
                    Thread thread1 = new Thread(new ThreadStart(DownloadFile_TCP));
                    thread1.Start();
                }   
            }
        }

        /// <summary>
        /// Downloads RDL.Filename from RDL.Foldername through ARCONN, calling it repeatedly with
        /// the same progress variable until it reports 100. Each reported value is copied to
        /// RDL.percent for Timer2_Tick. At 100 the status becomes Converting, and an .ar file is
        /// converted from StartupPath\Foldername\Filename.
        /// </summary>
        private void DownloadFile_TCP()
        {
            int progress = 0;
            while (progress < 100)
            {
                // A failed start, such as a name the card no longer has, ends this file's download.
                if (ARCONN.AR_SdCard_DownloadFile(apisock, RDL.Foldername, RDL.Filename, "", "", ref progress) < 0 && progress < 100)
                {
                    Set_RDL_UI("Download Error");
                    return;
                }
                RDL.percent = progress;
                // Progress values from 10 to 99 change only RDL.percent, not the row status.
                if ((progress > 0) && (progress < 10))
                {
                    Set_RDL_UI("Downloading");
                }
                else if (progress == 100)
                {
                    Set_RDL_UI("Converting");
                    // RDL.percent already holds 100 at this point, so Timer2_Tick can move on to
                    // the next entry while this thread is still converting.
                    string myvol = string.Format("{0}\\{1}\\{2}", Application.StartupPath, RDL.Foldername, RDL.Filename);
                    // Text files are kept as they came, as in the tree pass.
                    if (RDL.Filename.IndexOf(".ar", StringComparison.OrdinalIgnoreCase) >= 0)
                        ConverAR2Docu(myvol);
                }
            }
        }

        /// <summary>
        /// Sends the 13-byte download setup for a file chosen by index alone. The payload holds the
        /// length, a buffer count of 50, the value 30 in the command field, the folder index, the
        /// file index and dataidx, each as a big-endian 16-bit value, then an XOR byte. It also
        /// sets the shared g_PerFileCnt to 50; success needs a non-empty reply containing "command
        /// ok".
        /// </summary>
        private bool SetDownloadInfo(int diridx, int fileidx, int dataidx)
        {
            bool ret = true;
            byte[] buf = new byte[50];
            int recv_len = 0;

            ushort payload_len = (2 + 2 + 2 + 2 + 2 + 2 + 1);
            byte[] payload = new byte[payload_len];
            int payload_field_pos = 0;

            payload[0] = (byte)((payload_len & 0xFF00) >> 8);// Payload Length    
            payload[1] = (byte)((payload_len & 0x00FF));
                       
            payload_field_pos = 2;         
            g_PerFileCnt = 50;
            payload[payload_field_pos] = (byte)((g_PerFileCnt & 0xFF00) >> 8);// Payload Field-File Buffer Count
            payload[payload_field_pos + 1] = (byte)((g_PerFileCnt & 0x00FF));
            
            ushort Cmd = 30;
            payload_field_pos = 4;
            payload[payload_field_pos] = (byte)((Cmd & 0xFF00) >> 8);// Payload Field-Command
            payload[payload_field_pos + 1] = (byte)((Cmd & 0x00FF));

            payload_field_pos = 6;
            // Only the low 16 bits of each index are sent, so a value of 70000 would go out as
            // 4464.
            payload[payload_field_pos] = (byte)((diridx & 0xFF00) >> 8);// Payload Field-Dir index
            payload[payload_field_pos + 1] = (byte)((diridx & 0x00FF));

            payload_field_pos = 8;
            payload[payload_field_pos] = (byte)((fileidx & 0xFF00) >> 8);// Payload Field-File index
            payload[payload_field_pos + 1] = (byte)((fileidx & 0x00FF));

            payload_field_pos = 10;
            payload[payload_field_pos] = (byte)((dataidx & 0xFF00) >> 8);// Payload Field-File size
            payload[payload_field_pos + 1] = (byte)((dataidx & 0x00FF));

            for (int i = 0; i < (payload_len - 1); i++)//Checksum Parity
            {
                payload[payload_len - 1] ^= payload[i];
            }

            if (!Cmd_send_recv(false, 0xD001, 0, payload, payload_len, ref buf, ref recv_len)) //計算得到13
            { ret = false; }
            if (recv_len > 0)
            {
                if (Encoding.Default.GetString(buf).IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Works like SetDownloadInfo but uses its own command code and appends the folder and file
        /// names after their one-byte lengths. For "LOG" and "A.ar" the length is 12 fixed bytes
        /// plus 1 + 1 + 3 + 4 + 1 = 22.
        /// </summary>
        private bool SetDownloadInfoWithName(int diridx, int fileidx, int dataidx, string dirname, string filename)
        {
            bool ret = true;
            byte[] buf = new byte[50];
            int recv_len = 0;

            byte dirname_size = (byte)dirname.Length;
            byte filename_size = (byte)filename.Length;
            ushort payload_len = (ushort)(2 + 2 + 2 + 2 + 2 + 2 + 1 + 1 + dirname_size + filename_size + 1);
            byte[] payload = new byte[payload_len];
            int payload_field_pos = 0;

            payload[0] = (byte)((payload_len & 0xFF00) >> 8);// Payload Length    
            payload[1] = (byte)((payload_len & 0x00FF));

            payload_field_pos = 2;
            // This runs from IsDataReady, after RDL_UDP_Data_Setting has already sized the chunks,
            // so the chunk math uses the value g_PerFileCnt held before this write.
            g_PerFileCnt = 50;
            payload[payload_field_pos] = (byte)((g_PerFileCnt & 0xFF00) >> 8);// Payload Field-File Buffer Count
            payload[payload_field_pos + 1] = (byte)((g_PerFileCnt & 0x00FF));

            ushort Cmd = 30;
            payload_field_pos = 4;
            payload[payload_field_pos] = (byte)((Cmd & 0xFF00) >> 8);// Payload Field-Command
            payload[payload_field_pos + 1] = (byte)((Cmd & 0x00FF));

            payload_field_pos = 6;
            payload[payload_field_pos] = (byte)((diridx & 0xFF00) >> 8);// Payload Field-Dir index
            payload[payload_field_pos + 1] = (byte)((diridx & 0x00FF));

            payload_field_pos = 8;
            payload[payload_field_pos] = (byte)((fileidx & 0xFF00) >> 8);// Payload Field-File index
            payload[payload_field_pos + 1] = (byte)((fileidx & 0x00FF));

            payload_field_pos = 10;
            payload[payload_field_pos] = (byte)((dataidx & 0xFF00) >> 8);// Payload Field-File size
            payload[payload_field_pos + 1] = (byte)((dataidx & 0x00FF));

            payload_field_pos = 12;
            payload[payload_field_pos] = (byte)(dirname.Length);

            payload_field_pos = 13;
            payload[payload_field_pos] = (byte)(filename.Length);
           
            payload_field_pos = 14;
            Array.Copy(Encoding.Default.GetBytes(dirname), 0, payload, payload_field_pos, dirname_size);
            payload_field_pos = 14 + dirname_size;
            Array.Copy(Encoding.Default.GetBytes(filename), 0, payload, payload_field_pos, filename_size);

            for (int i = 0; i < (payload_len - 1); i++)//Checksum Parity
            {
                payload[payload_len - 1] ^= payload[i];
            }

            if (!Cmd_send_recv(false, 0xD005, 0, payload, payload_len, ref buf, ref recv_len)) 
            { ret = false; }
            if (recv_len > 0)
            {
                if (Encoding.Default.GetString(buf).IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            else
            {
                ret = false;
            }
            return ret;
        }
        
        /// <summary>
        /// Sends request 0xB004 with cnt as its 16-bit argument and no payload; the packets
        /// themselves arrive on the UDP socket read by RDLWorker_DoWork. The result is
        /// Cmd_send_recv's own success flag, whatever was received.
        /// </summary>
        private bool RDL_Get_RAM_DATA_UDP(int cnt)
        {
            bool ret = true;
            int recv_len = 0;

            byte[] buf = new byte[32];
            if (!Cmd_send_recv(false, 0xB004, (ushort)cnt, null, 0, ref buf, ref recv_len))
            {
                ret = false;
            }
            else
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Polls the device until it reports ready, showing preparation progress meanwhile. A reply
        /// whose first byte is 3 returns true. Any other reply carries a big-endian 32-bit count in
        /// bytes 1 to 4, shown as a percentage of RDL.Size; empty replies end the wait with false.
        /// </summary>
        private bool RDL_FILE_GET_READY()
        {
            bool ret = true;
            int recv_len = 0;
            byte[] buf = new byte[32];
            int dttick = 0;
            int emptycnt = 0;
            // Request Download Info.
            while (true)
            {
                // Send Ready Command Requst
                if (!Cmd_send_recv(false, 0xD002, 0, null, 0, ref buf, ref recv_len))
                {
                    ret = false;
                }

                if (recv_len > 0)
                {
                    // Check whether Remote ready or not.
                    if (buf[0] == 3)
                    {
                        return true;
                    }
                    // Bytes 00 00 80 00 give 32768, which shows as 50.00 % for an RDL.Size of
                    // 65536. The division is in double, so a zero RDL.Size gives Infinity or NaN
                    // rather than an exception.
                    double dtpercent = ((uint)((buf[1] << 24 & 0x0FF000000) | (buf[2] << 16 & 0x00FF0000) | (buf[3] << 8 & 0x0000FF00) | (buf[4] & 0x0FF))) * 100.0 / RDL.Size;
                    // dttick cycles from 0 to 3, so the status gets zero to three trailing dots,
                    // one more on each 200 ms poll.
                    if (dttick == 0)
                    {
                        Set_RDL_UI("Preparing Data (" + dtpercent.ToString("F2") + " %)");
                    }
                    else if (dttick == 1)
                    {
                        Set_RDL_UI("Preparing Data (" + dtpercent.ToString("F2") + " %).");
                    }
                    else if (dttick == 2)
                    {
                        Set_RDL_UI("Preparing Data (" + dtpercent.ToString("F2") + " %)..");
                    }
                    else if (dttick == 3)
                    {
                        Set_RDL_UI("Preparing Data (" + dtpercent.ToString("F2") + " %)...");
                    }
                    dttick++;
                    if (dttick > 3)
                    {
                        dttick = 0;
                    }
                    Thread.Sleep(200);
                }
                else
                {
                    // Only empty replies count toward giving up, counted here alone: RDL.errcnt
                    // belongs to the chunk retry logic and is reset when this loop breaks.
                    if (emptycnt++ >= 5)
                    {
                        // emptycnt is compared before it is incremented, so the loop breaks on the
                        // sixth empty reply. Non-empty replies do not reset it, and empty replies
                        // are retried without the 200 ms pause.
                        break;
                    }
                }
            }
            RDL.errcnt = 0;

            ret = false;
            return ret;
        }

        /// <summary>
        /// Recreates the UDP socket bound to port 54331 on any local address, then starts
        /// IsDataReady on a new thread to announce the file and wait for readiness. Any existing
        /// socket is shut down and closed first.
        /// </summary>
        private void RDL_UDP_SERVER_INIT()
        {
            try
            {
                if (RDL.uClient != null)
                {
                    if (RDL.uClient.Connected)
                    {
                        RDL.uClient.Shutdown(SocketShutdown.Both);
                    }
                    RDL.uClient.Close();
                }
                // The endpoint object is reused unless it is missing or on another port. RDL.uIP
                // starts as that endpoint, and ReceiveFrom later replaces it with each sender's
                // address.
                if ((RDL.uIPEnd == null) || (RDL.uIPEnd.Port != 54331))
                {
                    RDL.uIPEnd = new IPEndPoint(IPAddress.Any, 54331);// Receive any port !! 
                }
                RDL.uClient = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                RDL.uClient.Bind(RDL.uIPEnd);
                RDL.uIP = RDL.uIPEnd;
                // ReceiveFrom in RDLWorker_DoWork throws after 3000 ms without a datagram; that
                // exception is what ends a worker pass that is missing packets.
                RDL.uClient.ReceiveTimeout = 3000;

                Thread ASK = new Thread(IsDataReady);
                ASK.Start();
            }
            catch (Exception)
            {
                // When Bind fails, for example because the port is already in use, no IsDataReady
                // thread is started for this attempt.
                MessageBox.Show("Bind() Error (RDL) !!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Prepares the UDP download of RDL.Size bytes. It works out how many g_datalen-sized
        /// packets and how many chunks of g_PerFileCnt packets are needed, allocates the chunk
        /// buffer and received-flags array, resets the counters and opens the socket. The start
        /// address is added and subtracted again, so only RDL.Size affects the results.
        /// </summary>
        private void RDL_UDP_Data_Setting()
        {
            Switch_LWIP_HANDLER(1);

            RDL.pktdatalen = g_datalen + g_indexlen;
            UInt32 startaddr = 0x28000000;
            RDL.stopaddr = RDL.Size + startaddr; // Calculate end address
            // The packet count rounds up: with RDL.Size 120500 and g_datalen 1000 the count is
            // 121, and the last packet carries 500 bytes.
            if (((RDL.stopaddr - startaddr) % g_datalen) > 0)
            {
                RDL.SampleDataCnt = (uint)((RDL.stopaddr - startaddr) / g_datalen) + 1;// 迴歸部分所顯示出來的筆數   //迴歸後的檔案大小(以Byte表示)
            }
            else
            {
                RDL.SampleDataCnt = (uint)((RDL.stopaddr - startaddr) / g_datalen);// 迴歸部分所顯示出來的筆數   //迴歸後的檔案大小(以Byte表示)
            }
            // With 121 packets and g_PerFileCnt 50, there are 3 chunks, and the last holds 120500
            // - 2*50*1000 = 20500 bytes. With 100000 bytes, 100 packets divide evenly into 2
            // chunks, and the last holds 100000 - 1*50000 = 50000 bytes.
            if ((RDL.SampleDataCnt % g_PerFileCnt) == 0)
            {
                RDL.TotalFileCnt = (int)(RDL.SampleDataCnt / g_PerFileCnt);       
                RDL.LastFileSize = (int)((RDL.stopaddr - startaddr) - ((RDL.SampleDataCnt / g_PerFileCnt - 1) * g_PerFileCnt * g_datalen));
            }
            else
            {
                RDL.TotalFileCnt = (int)(RDL.SampleDataCnt / g_PerFileCnt) + 1;
                RDL.LastFileSize = (int)((RDL.stopaddr - startaddr) - (((int)(RDL.SampleDataCnt / g_PerFileCnt)) * g_PerFileCnt * g_datalen));
            }

            RDL.FileCnt = 0;
            RDL.PerFileSize = g_PerFileCnt * g_datalen;
            // Both buffers are sized for a full chunk. RDLWorker_DoWork shrinks them for the last
            // chunk, and the next call here allocates them afresh.
            RDL.RecvIdxList = new bool[g_PerFileCnt];//Per File Place holder
            RDL.databuffer = new byte[RDL.PerFileSize];
            RDL.WorkerComplete = false;
            RDL.errcnt = 0;
            RDL.percent = 0.00;
            RDL_UDP_SERVER_INIT();
        }

        /// <summary>
        /// Runs on its own thread. It switches the handler off, waits a second, sends the named
        /// download setup, waits 200 ms and polls for readiness. When ready, it switches the
        /// handler on, starts RDLWorker and aborts its own thread; when RDL_FILE_GET_READY returns
        /// false, it returns without starting the worker.
        /// </summary>
        private void IsDataReady()
        {
            Switch_LWIP_HANDLER(0);
            Thread.Sleep(1000);
            SetDownloadInfoWithName(RDL.DirIdx, RDL.FileIdx, 0, RDL.Foldername, RDL.Filename);
            Thread.Sleep(200);
            if (RDL_FILE_GET_READY())
            {
                Switch_LWIP_HANDLER(1);
                Set_RDL_UI("Downloading");
                RDLWorker.RunWorkerAsync();
                // On .NET Framework, Abort raises ThreadAbortException in this thread, which ends
                // it here.
                Thread.CurrentThread.Abort();
            }
        }

        /// <summary>
        /// Copies the current row's status into the list view. It runs on the UI thread through
        /// BeginInvoke, so it uses RDL.DLFileCnt as it stands when the call executes.
        /// </summary>
        private void RDL_UpdateUI()
        {
            SDDL_ListView.Items[RDL.DLFileCnt].SubItems[2].Text = RDL.dt.Rows[RDL.DLFileCnt]["Status"].ToString();
        }

        /// <summary>
        /// Sets the status of row RDL.DLFileCnt in RDL.dt from any thread and queues the list view
        /// refresh on the UI thread; nothing changes while the module is not connected.
        /// </summary>
        private void Set_RDL_UI(string status)
        {
            if (!IsModuleConnOK)  return;
            RDL.dt.Rows[RDL.DLFileCnt]["Status"] = status;
            MethodInvoker LabelUpdate = new MethodInvoker(RDL_UpdateUI);
            this.BeginInvoke(LabelUpdate);
        }

        private void RDLWorker_UpdateUI(string str)
        {
            label27.Text = str;
        }

        /// <summary>
        /// Posts a text to label27 through the UI thread; the callers pass the retry counter.
        /// Skipped when the module is not connected.
        /// </summary>
        private void Set_RDLWorker_UI(string str)
        {
            if (!IsModuleConnOK) return;
            SetTextCallback2 d = new SetTextCallback2(RDLWorker_UpdateUI);
            this.BeginInvoke(d, new object[] { str });
        }

        /// <summary>
        /// Receives one chunk, RDL.FileCnt, over UDP after requesting it. Each datagram starts with
        /// a 4-byte big-endian packet index; the data after it is copied to index times g_datalen
        /// in the chunk buffer, and that index's flag is set. The pass ends when the last index
        /// arrives or when a receive throws, as on the 3000 ms timeout.
        /// </summary>
        private void RDLWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            int cnt = 0;
            RDL_Get_RAM_DATA_UDP(RDL.FileCnt);
            byte[] recx = new byte[1500];
            UInt32 rxindex32 = 0;

            // The last chunk may be shorter: in the 120500-byte example it holds 20500 bytes in 21
            // packet slots, since 121 % 50 = 21.
            if ((RDL.FileCnt + 1) == RDL.TotalFileCnt) // Last File
            {
                // Resize file buff
                Array.Resize(ref RDL.databuffer, RDL.LastFileSize);

                if ((RDL.SampleDataCnt % g_PerFileCnt) == 0)//Per File Place holder
                {
                    Array.Resize(ref RDL.RecvIdxList, g_PerFileCnt);
                }
                else
                {
                    Array.Resize(ref RDL.RecvIdxList, (int)(RDL.SampleDataCnt % g_PerFileCnt));
                }
            }
            // Flags are cleared on every pass, so a retried chunk is received from scratch.
            Array.Clear(RDL.RecvIdxList, 0, RDL.RecvIdxList.Length);//Clean Temp RAM

            while (true)
            {
                try
                {
                    cnt = RDL.uClient.ReceiveFrom(recx, ref RDL.uIP);
                    if (cnt > 0)
                    {
                        // Index
                        rxindex32 = (uint)((recx[0] << 24 & 0x0FF000000) | (recx[1] << 16 & 0x00FF0000) | (recx[2] << 8 & 0x0000FF00) | (recx[3] & 0x0FF));
                        // Skip packets whose index or payload does not fit the current file buffer.
                        long rxdatalen = cnt - g_indexlen;
                        // Index bytes 00 00 00 07 give index 7, whose data goes to offset 7000
                        // when g_datalen is 1000.
                        long rxoffset = (long)rxindex32 * g_datalen;
                        if ((rxdatalen < 0) || (rxindex32 >= (uint)RDL.RecvIdxList.Length) || (rxoffset + rxdatalen > RDL.databuffer.Length))
                        {
                            continue;
                        }
                        // Mark Array flag.
                        RDL.RecvIdxList[rxindex32] = true;
                        // Fill Data.
                        Array.Copy(recx, g_indexlen, RDL.databuffer, rxindex32 * ((UInt32)g_datalen), (cnt - g_indexlen));

                        // Arrival of the last index ends the pass even if earlier packets are
                        // still missing; the completion handler detects such gaps.
                        if (RDL.RecvIdxList[RDL.RecvIdxList.Length - 1] == true)//last index get.
                        {
                            RDL.WorkerComplete = true;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // A timeout and a cancellation both end the pass with WorkerComplete set, so
                    // the completion handler runs its checks either way; cancellation is reported
                    // only through e.Cancel.
                    if (RDLWorker.CancellationPending)
                    {
                        e.Cancel = true;
                    }
                    RDL.WorkerComplete = true;
                    break;
                }

            }
        }

        /// <summary>
        /// Decides what follows each worker pass. A complete chunk is saved to a temporary file and
        /// the next chunk is started; after the last one, the chunks are merged and RDL.percent
        /// reaches exactly 100 (3 * 100.0 / 3), which Timer2_Tick waits for. An incomplete chunk is
        /// retried, retried after reconnecting, or given up on, depending on RDL.errcnt.
        /// </summary>
        private void RDLWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (RDL.WorkerComplete)
            {
                RDL.WorkerComplete = false;
               
                // Array.IndexOf finds no false flag only when every packet slot of the chunk was
                // filled.
                if (Array.IndexOf(RDL.RecvIdxList, false,0) == -1)
                {
                    RDL_BinaryFile(RDL.databuffer, RDL.databuffer.Length);                    
                    RDL.FileCnt++;
                    if (RDL.FileCnt < RDL.TotalFileCnt)
                    {
                        RDL.percent = (RDL.FileCnt * 100.0) / RDL.TotalFileCnt;
                        RDL.errcnt = 0;
                        Set_RDLWorker_UI(RDL.errcnt.ToString());
                        RDLWorker.RunWorkerAsync();
                    }
                    else
                    {
                        Switch_LWIP_HANDLER(0);
                        RDL_ConvertTmp2File(RDL.TotalFileCnt);
                        RDL.percent = (RDL.FileCnt * 100.0) / RDL.TotalFileCnt;
                    }
                }
                else
                {
                    Set_RDLWorker_UI(RDL.errcnt.ToString());///Debug   
                    // errcnt is incremented by this test and again by the else-if test when this
                    // one fails, so each failed pass adds 2. The first two failures retry
                    // directly, the third to tenth reconnect first, and the eleventh, which tests
                    // 20 > 18, gives up. The count is reset only after a complete chunk.
                    if (RDL.errcnt++ > 18)
                    {
                        if (IsModuleConnOK)
                        {
                            Switch_LWIP_HANDLER(0);
                            MessageBox.Show("Download Error !!\r\n\r\n Re-Connecting !!", "Remote Trigger", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            DisConn_BTN_Click(null, null);
                            Conn_BTN_Click(null, null);
                        }
                        // On giving up, the chunks saved so far, RDL.FileCnt of them, are merged
                        // into a partial file; RDL.percent is not set to 100 on this path.
                        RDL_ConvertTmp2File(RDL.FileCnt);
                        if (e.Cancelled)
                        {
                            return; //User cancel it.
                        }
                    }
                    else if (RDL.errcnt++ > 4)
                    {
                        if (e.Cancelled)
                        {
                            return; //User cancel it.
                        }
                        else
                        {
                            // The reconnect rebuilds tcpsock and then calls RDL_UDP_SERVER_INIT,
                            // whose IsDataReady thread resends the setup and restarts the worker
                            // for the same RDL.FileCnt.
                            if (IsModuleConnOK)
                            {
                                Set_RDLWorker_UI(RDL.errcnt.ToString() + "_RECON");///Debug
                                if (tcpsock.Connected)
                                {
                                    tcpsock.Shutdown(SocketShutdown.Both);
                                }
                                tcpsock.Close();
                                ConnectModule(IPaddr);                               
                                Thread.Sleep(1000);
                                RDL_UDP_SERVER_INIT();
                            }
                        }
                    }
                    else
                    {
                        // A plain retry requests the same chunk again, since RDL.FileCnt only
                        // advances after a complete chunk.
                        RDLWorker.RunWorkerAsync();
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes one chunk to the hidden artmpfile folder as Filename_NNNN.artmp, with FileCnt as
        /// the four digits, overwriting any file of that name. RDL_ConvertTmp2File reads the chunks
        /// back by the same pattern.
        /// </summary>
        private void RDL_BinaryFile(byte[] buffer, int len)
        {
            //創建暫存資料夾
            string dir = Application.StartupPath + @"\artmpfile";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            DirectoryInfo di = new DirectoryInfo(dir);
            di.Attributes = FileAttributes.Hidden;

            //創建下載暫存檔
            string fileName = dir + @"\" + RDL.Filename + "_" + RDL.FileCnt.ToString("D4") + ".artmp";
            BinaryWriter writer = new BinaryWriter(new FileStream(fileName, FileMode.Create));
            writer.Write(buffer, 0, len);
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Joins chunk files 0 to filecnt - 1, in order, into the target file, deleting each chunk
        /// after it is copied. A name containing "txt" after its first character goes to a folder
        /// named RDL.Foldername in the program folder; any other name is assembled inside artmpfile
        /// and passed to ConverAR2Docu.
        /// </summary>
        private void RDL_ConvertTmp2File(int filecnt)
        {
            Set_RDL_UI("Converting");
            
            if (RDL.Filename.IndexOf("txt", StringComparison.OrdinalIgnoreCase) > 0)
            {
                //創建下載目地檔案
                string dir = Application.StartupPath + @"\" + RDL.Foldername;
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                string fileName = dir + @"\" + RDL.Filename;
                // Any earlier copy is removed first, so OpenOrCreate starts from an empty file.
                if (File.Exists(fileName))
                {                    
                    File.Delete(fileName);
                }
                FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate);
                BinaryWriter bw = new BinaryWriter(fs);
                //讀取暫存檔
                for (int i = 0; i < filecnt; i++)
                {
                    string tmpfile = Application.StartupPath + @"\artmpfile\" + RDL.Filename + "_" + i.ToString("D4") + ".artmp";
                    // A missing chunk file throws FileNotFoundException here.
                    FileStream fs1 = new FileStream(tmpfile, FileMode.Open);
                    BinaryReader br = new BinaryReader(fs1);
                    // ReadBytes with the stream length copies the whole chunk at once, 50000 bytes
                    // for a full chunk in the 120500-byte example.
                    bw.Write(br.ReadBytes((int)fs1.Length));
                    br.Close();
                    fs1.Close();
                    File.Delete(tmpfile);
                }
                bw.Close();
                fs.Close();
            }
            else
            {
                //創建暫存資料夾
                string dir1 = Application.StartupPath + @"\artmpfile";
                if (!Directory.Exists(dir1))
                {
                    Directory.CreateDirectory(dir1);
                }
                DirectoryInfo di1 = new DirectoryInfo(dir1);
                di1.Attributes = FileAttributes.Hidden;
                //創建下載目地檔案
                string fileName = dir1 + @"\" + RDL.Filename;
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate);
                BinaryWriter bw = new BinaryWriter(fs);
                //讀取暫存檔
                for (int i = 0; i < filecnt; i++)
                {
                    string tmpfile = Application.StartupPath + @"\artmpfile\" + RDL.Filename + "_" + i.ToString("D4") + ".artmp";
                    FileStream fs1 = new FileStream(tmpfile, FileMode.Open);
                    BinaryReader br = new BinaryReader(fs1);
                    bw.Write(br.ReadBytes((int)fs1.Length));
                    br.Close();
                    fs1.Close();
                    File.Delete(tmpfile);
                }
                bw.Close();
                fs.Close();
                // The merged file stays in artmpfile, which Timer2_Tick deletes once the file is
                // marked Completed.
                ConverAR2Docu(fileName);
            }
        }
    }
}
