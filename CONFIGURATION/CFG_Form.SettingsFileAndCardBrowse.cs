/*
 * Saves and loads acquisition settings to and from an INI file, and browses data files either on a
 * connected device's SD card or in a local folder. The INI handlers cover the trigger mode, the
 * SCHTime schedule array and the push-button, DI and sensitivity controls. Rates are kept as
 * combo-box indices, so saving and loading must use the same item order. The card side fills the
 * DriveSD_CB list and queries space through ARLIB or raw Cmd_send_recv commands. It also fills the
 * DataTables dtSD and dtRSD with rows of parent id, own id and name, which TreeBuild and
 * RemoteTreeBuild turn into SDInfo_TreeV nodes. Several methods share state through the SD object:
 * dt_myid carries the next free row id through the recursive folder scan, and flags such as
 * GetDriveFileInfoRun, IsDriveFileRecu and GetDriveFileInfoOK record what a browse has started or
 * finished.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using ARLIB;
using Excel = Microsoft.Office.Interop.Excel;

namespace CONFIGURATION
{
    public partial class CFG_Form : Form
    {
        /// <summary>
        /// Writes the current settings to a chosen INI file. The tab control and DAQ tab controls
        /// are disabled while the dialog is open and re-enabled afterwards, whether the user saves
        /// or cancels.
        /// </summary>
        private void SFILE_BTN_Click(object sender, EventArgs e)
        {
            tabControl1.Enabled = false;
            SET_DAQ_tabPg_UI(0);

            saveFileDialog1.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            saveFileDialog1.Filter = "ini file|*.ini";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Ini.IniFile ComFile = new Ini.IniFile(saveFileDialog1.FileName);

                ComFile.IniWriteValue("TRIGGER", "MODE", this.TriggerMode_CB.Text);

                // The count comes from the grid rows, while the values come from the SCHTime array
                // at the same index, so SCHTime must hold at least that many entries. Keys carry a
                // three-digit index, so row 7 writes StartTime_007, DAQTime_007 and DAQRate_007.
                int rindex = SCH_DGV.Rows.Count;
                ComFile.IniWriteValue("SCHEDULE", "Count", rindex.ToString());
                for (int i = 0; i < rindex; i++)
                {
                    ComFile.IniWriteValue("SCHEDULE", "StartTime_" + i.ToString("D3"), SCHTime[i].str_StartTime);
                    ComFile.IniWriteValue("SCHEDULE", "DAQTime_" + i.ToString("D3"), SCHTime[i].DAQTime.ToString());
                    // The rate is stored as the combo-box index, not its text; loading looks the
                    // text up again in SCHSRATE_CB by this index.
                    ComFile.IniWriteValue("SCHEDULE", "DAQRate_" + i.ToString("D3"), SCHTime[i].DAQRateIdx.ToString());
                }

                // Numeric up/down values are written as decimal text, and loading reads them back
                // with Convert.ToUInt16, so they must be whole and within UInt16 to load.
                ComFile.IniWriteValue("PUSHBTN", "DAQTime", PUSHACQ_NUMUPDN.Value.ToString());
                // As with the schedule, the push-button and DI rates are saved as SelectedIndex;
                // an empty selection writes -1, which Convert.ToByte rejects on load.
                ComFile.IniWriteValue("PUSHBTN", "DAQRate", PUSHSRATE_CB.SelectedIndex.ToString());

                ComFile.IniWriteValue("DI", "DAQTime", DI_NUMUPDN.Value.ToString());
                ComFile.IniWriteValue("DI", "DAQRate", DISRATE_CB.SelectedIndex.ToString());

                ComFile.IniWriteValue("SENSITIVITY", "CH_01", SENSITIVITY_CH_1_NUMUPDN.Value.ToString());
                ComFile.IniWriteValue("SENSITIVITY", "CH_02", SENSITIVITY_CH_2_NUMUPDN.Value.ToString());
                ComFile.IniWriteValue("SENSITIVITY", "CH_03", SENSITIVITY_CH_3_NUMUPDN.Value.ToString());
                ComFile.IniWriteValue("SENSITIVITY", "CH_04", SENSITIVITY_CH_4_NUMUPDN.Value.ToString());
            }

            SET_DAQ_tabPg_UI(1);
            tabControl1.Enabled = true;
        }

        /// <summary>
        /// Loads settings saved by SFILE_BTN_Click from a chosen INI file into the form, using the
        /// same sections and keys. Any parse or range failure stops the load at that point and
        /// shows a corruption message, so values read before the failure stay applied.
        /// </summary>
        private void LFILE_BTN_Click(object sender, EventArgs e)
        {
            tabControl1.Enabled = false;
            SET_DAQ_tabPg_UI(0);

            openFileDialog1.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            openFileDialog1.Filter = "ini file|*.ini";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Ini.IniFile ComFile = new Ini.IniFile(openFileDialog1.FileName);
                    string tmp;

                    tmp = ComFile.IniReadValue("TRIGGER", "MODE");
                    // Selects the first trigger-mode item whose text contains the saved text, so a
                    // partial match is accepted and later matches are ignored. With no match, the
                    // selection is left as it was.
                    for (int i = 0; i < TriggerMode_CB.Items.Count; i++)
                    {
                        if (TriggerMode_CB.Items[i].ToString().Contains(tmp))
                        {
                            TriggerMode_CB.SelectedIndex = i;
                            break;
                        }
                    }

                    // CountSchedule is set before the loop and stays set even if a later entry
                    // fails to parse. Entries are written into SCHTime by index, so the array must
                    // be at least CountSchedule long.
                    CountSchedule = Convert.ToInt32(ComFile.IniReadValue("SCHEDULE", "Count"));
                    for (int i = 0; i < CountSchedule; i++)
                    {
                        SCHTime[i].str_StartTime = ComFile.IniReadValue("SCHEDULE", "StartTime_" + i.ToString("D3"));
                        // Convert.ToDateTime parses with the current culture, so the saved start
                        // time must be in a form that culture accepts.
                        SCHTime[i].StartTime = Convert.ToDateTime(SCHTime[i].str_StartTime);

                        SCHTime[i].DAQTime = Convert.ToUInt16(ComFile.IniReadValue("SCHEDULE", "DAQTime_" + i.ToString("D3")));

                        SCHTime[i].DAQRateIdx = Convert.ToByte(ComFile.IniReadValue("SCHEDULE", "DAQRate_" + i.ToString("D3")));
                        // The rate text is looked up from SCHSRATE_CB by the saved index; an index
                        // past the end of the list throws and is reported as corruption.
                        SCHTime[i].str_DAQRate = SCHSRATE_CB.Items[SCHTime[i].DAQRateIdx].ToString();
                    }

                    // Assigning NumericUpDown.Value outside the control's Minimum and Maximum
                    // throws ArgumentOutOfRangeException, which the catch below reports as file
                    // corruption.
                    PUSHACQ_NUMUPDN.Value = Convert.ToUInt16(ComFile.IniReadValue("PUSHBTN", "DAQTime"));
                    PUSHSRATE_CB.SelectedIndex = Convert.ToByte(ComFile.IniReadValue("PUSHBTN", "DAQRate"));

                    DI_NUMUPDN.Value = Convert.ToUInt16(ComFile.IniReadValue("DI", "DAQTime"));
                    DISRATE_CB.SelectedIndex = Convert.ToByte(ComFile.IniReadValue("DI", "DAQRate"));

                    SENSITIVITY_CH_1_NUMUPDN.Value = Convert.ToUInt16(ComFile.IniReadValue("SENSITIVITY", "CH_01"));
                    SENSITIVITY_CH_2_NUMUPDN.Value = Convert.ToUInt16(ComFile.IniReadValue("SENSITIVITY", "CH_02"));
                    SENSITIVITY_CH_3_NUMUPDN.Value = Convert.ToUInt16(ComFile.IniReadValue("SENSITIVITY", "CH_03"));
                    SENSITIVITY_CH_4_NUMUPDN.Value = Convert.ToUInt16(ComFile.IniReadValue("SENSITIVITY", "CH_04"));
                }
                catch (System.Exception)
                {
                    MessageBox.Show("File Corruption!!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // The schedule grid is cleared and rebuilt after the dialog whether the load
            // succeeded, failed part way or was cancelled.
            SCH_DGV.Rows.Clear();
            Set_SCH_DGV(1);

            SET_DAQ_tabPg_UI(1);
            tabControl1.Enabled = true;
        }

        //--------------------------------- [AR-SD Card function] ---------------------------------//

        /// <summary>
        /// Control User Interface of the SD Card function: mode = 0: Disable; mode = 1: Enable
        /// </summary>
        private void SET_SD_tabPg_UI(int mode)
        {
            // Any mode other than 0 or 1 changes nothing. Disabling also turns off OverWriteSD_BTN
            // and AutoDelSD_BTN, while enabling leaves those two as they were.
            bool b;
            if (mode == 0)
            {
                b = false;
                DriveSD_CB.Enabled = b;
                Used_LB.Enabled = b;
                Total_LB.Enabled = b;
                SDSIZE_PBAR.Enabled = b;
                FormatSD_BTN.Enabled = b;

                SDInfo_TreeV.Enabled = b;
                SDDL_BTN.Enabled = b;

                SD_XLS_CKB.Enabled = b;
                SD_CSV_CKB.Enabled = b;
                SD_TXT_CKB.Enabled = b;

                OverWriteSD_BTN.Enabled = b;
                AutoDelSD_BTN.Enabled = b;
                SDDEL_BTN.Enabled = b;
                DrivePATH_BTN.Enabled = b;
            }
            else if (mode == 1)
            {
                b = true;
                DriveSD_CB.Enabled = b;
                Used_LB.Enabled = b;
                Total_LB.Enabled = b;
                SDSIZE_PBAR.Enabled = b;
                FormatSD_BTN.Enabled = b;

                SDInfo_TreeV.Enabled = b;
                SDDL_BTN.Enabled = b;
                SD_XLS_CKB.Enabled = b;
                SD_CSV_CKB.Enabled = b;
                SD_TXT_CKB.Enabled = b;
                SDDEL_BTN.Enabled = b;
                DrivePATH_BTN.Enabled = b;
            }
        }

        /// <summary>
        /// Rebuilds the drive list with Select... always at index 0. Remote Drive is added and
        /// selected only when the module connection and SD status are both true, and its space info
        /// is then fetched at once; otherwise Select... is selected.
        /// </summary>
        private void SearchDrive()
        {
            DriveSD_CB.Items.Clear();
            DriveSD_CB.Items.Add("Select...");
            if (IsModuleConnOK == true && SD.Status == true)
            {
                DriveSD_CB.Items.Add("Remote Drive");
                DriveSD_CB.SelectedIndex = DriveSD_CB.Items.Count - 1;
                GetDriveSpaceInfo();
            }
            else
            {
                if (DriveSD_CB.Items.Count > 0)
                {
                    DriveSD_CB.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Send the 0xA002 command to get SD space info
        /// </summary>
        private void GetRemoteSpaceInfo()
        {
            // The reply is read into a 9-byte buffer; on success, its first 8 bytes hold the total
            // and the remaining space.
            int rbytecount = 0;
            byte[] respdata = new byte[9];

            Cmd_send_recv(true, 0xA002, 0, null, 0, ref respdata, ref rbytecount);

            if (rbytecount != 0)
            {
                string rcvStr = System.Text.Encoding.Default.GetString(respdata);
                if (rcvStr.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    MessageBox.Show("Have an unsupported command (Get Space info) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (rcvStr.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    MessageBox.Show("Command failed (Get Space info) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Both values are big-endian 32-bit numbers: bytes 0 to 3 give the total and bytes
                // 4 to 7 the remaining space, so 00 00 04 B0 decodes to 1,200.
                uint TotalSpace = (uint)((respdata[0] & 0xFF) << 24 | (respdata[1] & 0xFF) << 16 | (respdata[2] & 0xFF) << 8 | (respdata[3] & 0xFF));
                uint ReamindSpace = (uint)((respdata[4] & 0xFF) << 24 | (respdata[5] & 0xFF) << 16 | (respdata[6] & 0xFF) << 8 | (respdata[7] & 0xFF));

                int UsedSpace = (int)(TotalSpace - ReamindSpace);
                // UsedSpace * 100 is done as a long because TotalSpace is cast to long first. For
                // example, 300 used of 1,200 gives 25. A card reporting no space is not shown.
                if (TotalSpace == 0) return;
                int p = (int)(UsedSpace * 100 / (long)TotalSpace);

                Used_LB.Text = UsedSpace.ToString("0,0") + " (" + p.ToString() + " %)";
                Total_LB.Text = TotalSpace.ToString("0,0");
                // The progress bar takes int values, so the unsigned totals are cast down for its
                // range.
                SDSIZE_PBAR.Maximum = (int)TotalSpace;
                SDSIZE_PBAR.Value = (int)(TotalSpace - ReamindSpace);
            }
        }

        /// <summary>
        /// Does the space query through ARLIB.ARCONN.AR_SdCard_GetSpaceInfo over apisock instead of
        /// sending a raw command, and reads used, total and free space from the returned structure.
        /// </summary>
        private void GetRemoteSpaceInfo_New()
        {
            ARLIB.ARCONN.SdCardInfo info = new ARLIB.ARCONN.SdCardInfo();
            int ret = ARLIB.ARCONN.AR_SdCard_GetSpaceInfo(apisock, ref info);
            // A failed query or a card reporting no space leaves the labels as they were.
            if (ret < 0 || info.TotalSpace == 0) return;

            int UsedSpace = info.UsedSpace;
            int TotalSpace = info.TotalSpace;
            int FreeSpace = info.FreeSpace;
            // The multiply is done in long, so a large UsedSpace does not overflow.
            int p = (int)(UsedSpace * 100L / TotalSpace);

            Used_LB.Text = UsedSpace.ToString("0,0") + " (" + p.ToString() + " %)";
            Total_LB.Text = TotalSpace.ToString("0,0");
            // The label shows the reported UsedSpace, while the bar is filled to TotalSpace minus
            // FreeSpace.
            SDSIZE_PBAR.Maximum = TotalSpace;
            SDSIZE_PBAR.Value = TotalSpace - FreeSpace;
        }

        /// <summary>
        /// Refreshes the space labels and bar for the selected drive. They are first reset to N/A
        /// and an empty bar of 0 out of 100. Anything other than a connected Remote Drive, or a
        /// query that fails or is skipped, therefore leaves that reset view.
        /// </summary>
        private void GetDriveSpaceInfo()
        {
            Used_LB.Text = "N/A";
            Total_LB.Text = "N/A";
            SDSIZE_PBAR.Maximum = 100;
            SDSIZE_PBAR.Value = 0;

            if ((IsModuleConnOK == true) && (DriveSD_CB.Text == "Remote Drive"))
            {
                // The device state is taken from the status bar text after Get_DevStatus_New.
                // While it reads Saving Data, the space and overwrite or delete queries are
                // skipped.
                Get_DevStatus_New();
                if (StatustoolStripStatusLabel.Text == "Saving Data") //正在儲存資料
                {
                }
                else
                {
                    GetRemoteSpaceInfo_New();
                    GetOverWrite_Del_SD_New();
                }
            }
        }

        /// <summary>
        /// Adds to SDInfo_TreeV every dtSD row whose P_ID equals pid, then recurses with that row's
        /// My_ID to add its children beneath it. Rows with P_ID 0 go to the tree root and node is
        /// not used for them, so a first call with pid 0 can pass null. Each level scans the whole
        /// table, and ids must fit in Int16 for the conversions.
        /// </summary>
        private void TreeBuild(int pid, TreeNode node)
        {
            TreeNode tn;
            Int32 id;
            foreach (System.Data.DataRow DR in dtSD.Rows)
            {
                if (Convert.ToInt16(DR["P_ID"]) == pid)
                {
                    tn = new TreeNode();
                    tn.Text = DR["My_NAME"].ToString();
                    if (pid == 0)
                    {
                        SDInfo_TreeV.Nodes.Add(tn);
                    }
                    else
                    {
                        node.Nodes.Add(tn);
                    }
                    id = Convert.ToInt16(DR["My_ID"]);
                    TreeBuild(id, tn);
                }
            }
        }

        /// <summary>
        /// Same depth-first walk as TreeBuild, over dtRSD. Top-level rows show their name only.
        /// Deeper rows show the name with the size in KB, and their node Name is P_ID and My_ID
        /// joined by a comma, so each such node carries both ids.
        /// </summary>
        private void RemoteTreeBuild(int pid, TreeNode node)
        {
            TreeNode tn;
            Int32 id;
            foreach (System.Data.DataRow DR in dtRSD.Rows)
            {
                if (Convert.ToInt16(DR["P_ID"]) == pid)
                {
                    tn = new TreeNode();
                    if (Convert.ToInt16(DR["P_ID"]) == 0)
                    {
                        tn.Text = DR["My_NAME"].ToString();
                    }
                    else
                    {
                        // For example, 1,536 bytes shows as 1.5KB.
                        double filesize = Convert.ToUInt32(DR["My_Size"]) / 1024.0;
                        tn.Name = DR["P_ID"].ToString() + "," + DR["My_ID"].ToString();
                        tn.Text = DR["My_NAME"].ToString() + " (" + filesize.ToString("#0.0") + "KB)";
                    }

                    if (pid == 0)
                    {
                        SDInfo_TreeV.Nodes.Add(tn);
                    }
                    else
                    {
                        node.Nodes.Add(tn);
                    }
                    id = Convert.ToInt16(DR["My_ID"]);
                    RemoteTreeBuild(id, tn);
                }
            }
        }

        /// <summary>
        /// Scans one folder into dtSD: rows for its .ar files, then its .txt files, then its
        /// visible subfolders, each followed at once by its own contents. The next free id is kept
        /// in SD.dt_myid, which the recursion advances, so ids stay unique across the scan. For
        /// example, pid 0 and myid 1 on a root holding a.ar and b.txt add (0,1,a.ar) and
        /// (0,2,b.txt) and set dt_myid to 3. A subfolder X holding c.ar then gets row (0,3,X), and
        /// its recursive call adds (3,4,c.ar).
        /// </summary>
        private void GetDriveFileInfo_Recu(DirectoryInfo dir, Int32 pid, int myid)
        {
            // Clearing SD.IsDriveFileRecu stops the scan at the next folder entered; rows already
            // added stay.
            if (this.SD.IsDriveFileRecu == false)
            {
                return;
            }

            Int32 p;
            p = pid;
            DirectoryInfo[] dirs = dir.GetDirectories();

            // Files are matched by extension without regard to case, so .AR and .Ar count as well.
            foreach (FileInfo fileinfo in Array.FindAll(dir.GetFiles(), f => f.Name.EndsWith(".ar", StringComparison.OrdinalIgnoreCase)))
            {
                dtSD.Rows.Add(new Object[] { pid, myid++, fileinfo.Name });
            }
            foreach (FileInfo fileinfo in Array.FindAll(dir.GetFiles(), f => f.Name.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)))
            {
                dtSD.Rows.Add(new Object[] { pid, myid++, fileinfo.Name });
            }
            // Saves the next free id before descending, since each subfolder reads its starting id
            // from here.
            this.SD.dt_myid = myid;

            foreach (DirectoryInfo path in dirs)
            {
                // Hidden folders and everything under them are skipped.
                if ((path.Attributes & FileAttributes.Hidden) == 0)
                {
                    // pid is reset to this folder's id for each subfolder, because the previous
                    // pass through the loop changed it to that subfolder's own id.
                    pid = p;
                    myid = this.SD.dt_myid;
                    // A subfolder gets a row only if it holds .ar files directly or is named
                    // AR-LOG or STATS, but its contents are scanned either way. Rows under a
                    // folder with no row of its own are never reached by TreeBuild, which starts
                    // from P_ID 0.
                    if (Array.Exists(path.GetFiles(), f => f.Name.EndsWith(".ar", StringComparison.OrdinalIgnoreCase)))
                    {
                        dtSD.Rows.Add(new Object[] { pid, myid, path.Name });
                    }

                    if (path.Name == "AR-LOG")
                    {
                        dtSD.Rows.Add(new Object[] { pid, myid, path.Name });
                    }
                    if (path.Name == "STATS")
                    {
                        dtSD.Rows.Add(new Object[] { pid, myid, path.Name });
                    }

                    p = pid;
                    // The subfolder's id becomes the parent for its contents, and the next id goes
                    // to its first entry.
                    pid = myid;
                    myid++;
                    GetDriveFileInfo_Recu(path, pid, myid);
                }
            }
        }

        /// <summary>
        /// Starts a file listing for the selected drive. A removable drive whose letter matches the
        /// first character of the combo text only has its scan state reset and flags set here. A
        /// connected Remote Drive, selected as the last list item, is listed on a separate thread
        /// unless the device is saving data.
        /// </summary>
        private void GetDriveFileInfo()
        {
            Boolean isRemovable = false;
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            foreach (DriveInfo d in allDrives)
            {
                // The match compares only the first character of the drive name with the combo
                // text.
                if ((d.Name.Substring(0, 1) == DriveSD_CB.Text.Substring(0, 1)) && (d.DriveType == DriveType.Removable))
                {
                    isRemovable = true;
                    dtSD.Clear();
                    this.SD.dt_myid = 1;
                    this.SD.dt_dir = new DirectoryInfo(d.Name);
                    this.SD.GetDriveFileInfoRun = true;
                    this.SD.IsDriveFileRecu = true;
                }
            }

            if ((IsModuleConnOK == true) && (DriveSD_CB.SelectedIndex == (DriveSD_CB.Items.Count - 1)) && (DriveSD_CB.Text == "Remote Drive"))
            {
                Get_DevStatus_New();
                if (StatustoolStripStatusLabel.Text == "Saving Data") //正在儲存資料
                {
                    // While the device is saving, the SD tab is disabled but the drive list is
                    // re-enabled, so another drive can still be picked.
                    SET_SD_tabPg_UI(0);
                    DriveSD_CB.Enabled = true;
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show("Saving Data !!" + "\r\n" + "\r\n" + " Remote Drive Operations are Disable", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // GetRemoteFileInfo runs off the UI thread and reports completion through
                    // SD.GetDriveFileInfoOK rather than touching the tree itself.
                    Thread SDMMC_thread = new Thread(GetRemoteFileInfo);
                    SDMMC_thread.Start();
                }
            }
            else
            {
                // The wait cursor is reset here only when no removable drive matched.
                if (isRemovable == false)
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Asks the device for its folder count with command 0xC010 and sub-code 0x5566. A reply is
        /// accepted when bytes 0 and 1 give its own length big-endian and the last byte equals the
        /// XOR of all bytes before it; the count is then bytes 2 and 3. For example, 00 05 00 03 06
        /// has length 5 and checksum 0x00^0x05^0x00^0x03 = 0x06, and gives num = 3.
        /// </summary>
        private bool GetRemoteDirNum(ref int num)
        {
            bool result = true;
            int rcvLen = 0;
            byte[] data = new byte[5];
            int rcvIdx;

            // A failed send sets the result to false, but any bytes received are still checked
            // below. num is written only while result is still true, and a true result with
            // nothing received leaves num unchanged.
            if (Cmd_send_recv(true, 0xC010, 0x5566, null, 0, ref data, ref rcvLen) == false)
            {
                result = false;
            }

            if (rcvLen > 0)
            {
                // Error text in the reply is reported before the length and checksum are checked.
                if (System.Text.Encoding.Default.GetString(data).IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    result = false;
                    MessageBox.Show("Command failed(1) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if ((((data[0] & 0xFF) << 8) | (data[1] & 0xFF)) != rcvLen)
                {
                    result = false;
                    MessageBox.Show("Command failed(2) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    int checksum = 0;

                    for (int i = 0; i < rcvLen - 1; i++)
                    {
                        checksum = checksum ^ data[i];
                    }

                    if (checksum != data[rcvLen - 1])
                    {
                        result = false;
                        MessageBox.Show("Command failed(3) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                if (result == true)
                {
                    rcvIdx = 2;
                    num = ((((data[rcvIdx] & 0xFF) << 8) | (data[rcvIdx + 1] & 0xFF)));
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one folder name with command 0xC010, passing the folder index itself as the
        /// sub-code. The frame is checked as in GetRemoteDirNum. The name is the bytes between the
        /// 2-byte length and the final checksum, so a 12-byte reply gives a 9-byte name.
        /// </summary>
        private bool GetRemoteDirName(int diridx, ref string name)
        {
            bool result = true;
            int rcvLen = 0;
            byte[] data = new byte[35];
            int rcvIdx;

            if (Cmd_send_recv(true, 0xC010, (UInt16)diridx, null, 0, ref data, ref rcvLen) == false)
            {
                result = false;
            }

            if (rcvLen > 0)
            {
                if (System.Text.Encoding.Default.GetString(data).IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    result = false;
                    MessageBox.Show("Command failed(1) (GetRemoteDirName) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if ((((data[0] & 0xFF) << 8) | (data[1] & 0xFF)) != rcvLen)
                {
                    result = false;
                    MessageBox.Show("Command failed(2) (GetRemoteDirName) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    int checksum = 0;

                    for (int i = 0; i < rcvLen - 1; i++)
                    {
                        checksum = checksum ^ data[i];
                    }

                    if (checksum != data[rcvLen - 1])
                    {
                        result = false;
                        MessageBox.Show("Command failed(3) (GetRemoteDirName) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                if (result == true)
                {
                    rcvIdx = 2;
                    // The name bytes are decoded with the system default code page.
                    name = System.Text.Encoding.Default.GetString(data, rcvIdx, rcvLen - 3);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the file count of one folder with command 0xC020. The sub-code is 0xF000 plus the
        /// folder index, so folder 2 sends 0xF002, and an index above 0x0FFF wraps in the 16-bit
        /// cast. The reply frame and count layout match GetRemoteDirNum.
        /// </summary>
        private bool GetRemoteFileNum(int diridx, ref int num)  // Size = 5
        {
            bool result = true;
            int rcvLen = 0;
            byte[] data = new byte[5];
            int rcvIdx;
            UInt16 w_check;


            w_check = (UInt16)(0xF000 + diridx);
            if (Cmd_send_recv(true, 0xC020, w_check, null, 0, ref data, ref rcvLen) == false)
            {
                result = false;
            }

            if (rcvLen > 0)
            {
                if (System.Text.Encoding.Default.GetString(data).IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    result = false;
                    MessageBox.Show("Command failed(1) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if ((((data[0] & 0xFF) << 8) | (data[1] & 0xFF)) != rcvLen)
                {
                    result = false;
                    MessageBox.Show("Command failed(2) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    int checksum = 0;

                    for (int i = 0; i < rcvLen - 1; i++)
                    {
                        checksum = checksum ^ data[i];
                    }

                    if (checksum != data[rcvLen - 1])
                    {
                        result = false;
                        MessageBox.Show("Command failed(3) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                if (result == true)
                {
                    rcvIdx = 2;
                    num = ((((data[rcvIdx] & 0xFF) << 8) | (data[rcvIdx + 1] & 0xFF)));
                }
            }
            return result;
        }

        /// <summary>
        /// Request and reply handling match GetRemoteFileNum step for step; with the 0xE000 base,
        /// folder 2 is sent as sub-code 0xE002.
        /// </summary>
        private bool GetRemoteFileNum_New(int diridx, ref int num)  // Size = 5
        {
            bool result = true;
            int rcvLen = 0;
            byte[] data = new byte[5];
            int rcvIdx;
            UInt16 w_check;

            // This uses the same command code 0xC020 as GetRemoteFileNum, but with 0xE000 added to
            // the index instead of 0xF000.
            w_check = (UInt16)(0xE000 + diridx);
            if (Cmd_send_recv(true, 0xC020, w_check, null, 0, ref data, ref rcvLen) == false)
            {
                result = false;
            }

            if (rcvLen > 0)
            {
                if (System.Text.Encoding.Default.GetString(data).IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    result = false;
                    MessageBox.Show("Command failed(1) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if ((((data[0] & 0xFF) << 8) | (data[1] & 0xFF)) != rcvLen)
                {
                    result = false;
                    MessageBox.Show("Command failed(2) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    int checksum = 0;

                    for (int i = 0; i < rcvLen - 1; i++)
                    {
                        checksum = checksum ^ data[i];
                    }

                    if (checksum != data[rcvLen - 1])
                    {
                        result = false;
                        MessageBox.Show("Command failed(3) (GetRemoteDirNum) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                if (result == true)
                {
                    rcvIdx = 2;
                    num = ((((data[rcvIdx] & 0xFF) << 8) | (data[rcvIdx + 1] & 0xFF)));
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one file entry with command 0xC020, using the file index as the sub-code, and
        /// checks the reply as GetRemoteDirNum does. After the 2-byte length come a big-endian
        /// 32-bit size in bytes 2 to 5 and the name from byte 6 up to the checksum, so a 17-byte
        /// reply carries a 10-byte name.
        /// </summary>
        private bool GetRemoteFileName(int fileidx, ref string filename, ref uint filesz)
        {
            bool result = true;
            int rcvLen = 0;
            byte[] data = new byte[39];
            int rcvIdx;

            if (Cmd_send_recv(true, 0xC020, (UInt16)fileidx, null, 0, ref data, ref rcvLen) == false)
            {
                result = false;
            }

            if (rcvLen > 0)
            {
                if (System.Text.Encoding.Default.GetString(data).IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    result = false;
                    MessageBox.Show("Command failed(1) (GetRemoteFileName) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if ((((data[0] & 0xFF) << 8) | (data[1] & 0xFF)) != rcvLen)
                {
                    result = false;
                    MessageBox.Show("Command failed(2) (GetRemoteFileName) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    int checksum = 0;
                    for (int i = 0; i < rcvLen - 1; i++)
                    {
                        checksum = checksum ^ data[i];
                    }

                    if (checksum != data[rcvLen - 1])
                    {
                        result = false;
                        MessageBox.Show("Command failed(3) (GetRemoteFileName) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                if (result == true)
                {
                    rcvIdx = 2;
                    // Big-endian size; for example, 00 00 06 00 gives 1,536 bytes.
                    filesz = (UInt32)((data[rcvIdx] << 24) | (data[rcvIdx + 1] << 16) | (data[rcvIdx + 2] << 8) | data[rcvIdx + 3]);
                    rcvIdx = 6;
                    filename = System.Text.Encoding.Default.GetString(data, rcvIdx, rcvLen - 7);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads a batch of file entries from one reply of up to 1,443 bytes. After the length
        /// check, the bytes between the length and the last byte are split on @ into records. Each
        /// record is a hexadecimal size, then #, then the name up to the first *. For example,
        /// 400#A.AR*x@600#B.AR*y@ gives readcnt 2, sizes 1,024 and 1,536, and names A.AR and B.AR.
        /// </summary>
        private bool GetRemoteFileName_New(int fileidx, ref string[] filename, ref uint[] filesz, ref int readcnt)
        {
            bool result = true;
            int rcvLen = 0;
            byte[] response = new byte[1443];

            try
            {
                if (Cmd_send_recv(true, 0xC020, (UInt16)fileidx, null, 0, ref response, ref rcvLen) == false)
                {
                    result = false;
                }

                if (rcvLen > 0)
                {
                    if (System.Text.Encoding.Default.GetString(response).IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        result = false;
                        MessageBox.Show("Command failed(1) (GetRemoteFileName_New) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if ((((response[0] & 0xFF) << 8) | (response[1] & 0xFF)) != rcvLen)
                    {
                        result = false;
                        MessageBox.Show("Command failed(2) (GetRemoteFileName_New) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    if (result == true)
                    {
                        string[] sArry = System.Text.Encoding.Default.GetString(response, 2, rcvLen - 3).Split('@');
                        readcnt = sArry.Length;
                        // A trailing @ leaves an empty last piece, which is not counted as an
                        // entry.
                        if (sArry[sArry.Length - 1] == "")
                        {
                            readcnt = readcnt - 1;
                        }

                        // The caller's arrays must hold at least readcnt entries; they are filled
                        // in place.
                        for (int i = 0; i < readcnt; i++)
                        {
                            string[] sArry_1 = sArry[i].Split('#');
                            string[] sArry_2 = sArry_1[1].Split('*');
                            filename[i] = sArry_2[0];
                            filesz[i] = Convert.ToUInt32(sArry_1[0], 16);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Any parse error or too-short array sets readcnt to 0 but leaves result as it
                // was, so a true result can come back with readcnt 0.
                readcnt = 0;
            }
            return result;
        }

        /// <summary>
        /// Sends command 0xFFF0 with false as the first argument and ignores the reply, then blocks
        /// the calling thread for one second before returning.
        /// </summary>
        private void CloseConn()
        {
            int rcvLen = 0;
            byte[] resp = new byte[32];

            Cmd_send_recv(false, 0xFFF0, 0, null, 0, ref resp, ref rcvLen);
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Sends command 0xFFFF with onoff as the sub-code and returns whether Cmd_send_recv
        /// succeeded; the reply content is not examined. The one-second wait happens on success and
        /// failure alike.
        /// </summary>
        private bool Switch_LWIP_HANDLER(int onoff)
        {
            bool result = true;
            int rcvLen = 0;
            byte[] response = new byte[1024];

            if (Cmd_send_recv(false, 0xFFFF, (UInt16)onoff, null, 0, ref response, ref rcvLen) == false)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            Thread.Sleep(1000);

            return result;
        }

        /// <summary>
        /// Runs on its own thread, started by GetDriveFileInfo. Lists the card's folders through
        /// ARLIB into dtRSD as top-level rows with ids from 1, each named with its file count, such
        /// as LOG(12), and a fourth column of 0. Any failing call returns at once, leaving the rows
        /// added so far and SD.GetDriveFileInfoOK unset.
        /// </summary>
        private void GetRemoteFileInfo()
        {
            dtRSD.Clear();

            int ret = 0;
            int dirCount = 0;
            ret = ARLIB.ARCONN.AR_SdCard_GetFolderCount(apisock, ref dirCount);
            if (ret < 0)
            {
                return;
            }
            // RDL.DirNum is set before the names are read, so it holds the count even if a later
            // call fails.
            this.RDL.DirNum = dirCount;

            string[] dirName = new string[dirCount];
            int fileCount = 0;
            for (int i = 0; i < dirCount; i++)
            {
                ret = ARLIB.ARCONN.AR_SdCard_GetFolderName(apisock, i, ref dirName[i]);
                if (ret < 0) return;

                ret = ARLIB.ARCONN.AR_SdCard_GetFileCount(apisock, i, ref fileCount);
                if (ret < 0) return;
                this.dtRSD.Rows.Add(
                        new Object[]{0 // pid
                        , i + 1 //myid
                        , string.Format("{0}({1})", dirName[i], fileCount)
                        , 0
                        });


            }

            // fileCount still holds the last folder's count here, so with folders of 5 and 8 files
            // this reads [0/8], and with no folders it reads [0/0].
            g_LoadSDFileList = string.Format("[{0}/{1}]", 0, fileCount);
            this.SD.GetDriveFileInfoOK = true;
        }

        /// <summary>
        /// Keeps SelFileCnt_LB equal to the number of checked file nodes and pushes a node's check
        /// state down to its children. Setting a child's Checked raises AfterCheck again, so
        /// checking a folder walks its whole subtree and each leaf adjusts the count once. The
        /// inequality test skips children already in that state, which keeps them from being
        /// counted twice.
        /// </summary>
        private void SDInfo_TreeV_AfterCheck(object sender, TreeViewEventArgs e)
        {
            Int32 filecnt;

            if (e.Node.Nodes.Count == 0) // selection file
            {
                // Top-level nodes without children are not counted.
                if (e.Node.Level == 0)
                {
                    return;
                }
                else
                {
                    // The count is kept only in the label text and parsed back each time, and it
                    // is clamped at zero.
                    filecnt = Convert.ToInt16(SelFileCnt_LB.Text);
                    if (e.Node.Checked == true)
                    {
                        filecnt++;
                    }
                    else
                    {
                        filecnt--;
                    }
                    if (filecnt < 0)
                    {
                        filecnt = 0;
                    }
                    SelFileCnt_LB.Text = filecnt.ToString();
                }
            }

            foreach (TreeNode tn in e.Node.Nodes)
            {
                if (tn.Checked != e.Node.Checked)
                {
                    tn.Checked = e.Node.Checked;
                }
            }
        }

        /// <summary>
        /// Acts only while tab index 1 is selected. The SD tab is disabled, the wait cursor is
        /// shown and the selection count is zeroed before the drive is read.
        /// </summary>
        private void DrivePATH_BTN_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 1)
            {
                SET_SD_tabPg_UI(0);

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                SD.ConvCnt = 0;
                SelFileCnt_LB.Text = "0";

                if (DriveSD_CB.Text == "Remote Drive")
                {
                    // For the remote drive, the tree is cleared, then the space info and the file
                    // listing are started again.
                    SDInfo_TreeV.Nodes.Clear();
                    Thread.Sleep(1000);
                    GetDriveSpaceInfo();
                    GetDriveFileInfo();
                }
                else if (DriveSD_CB.Text == "Select...")
                {
                    // For a local folder, only the scan state is prepared: dtSD is emptied, ids
                    // restart at 1, the folder and its path with a trailing backslash are stored
                    // in SD, and the run flags are set. The folder is not scanned here, and on OK
                    // the tab stays disabled with the wait cursor.
                    FolderBrowserDialog dialog = new FolderBrowserDialog();
                    dialog.Description = "請選擇存放*.AR檔的資料夾";

                    // The last chosen folder is kept in g_AR_PATH and offered again; until one is
                    // chosen, the program's start-up folder is used.
                    if (g_AR_PATH == "")
                    {
                        dialog.SelectedPath = Application.StartupPath;
                    }
                    else
                    {
                        dialog.SelectedPath = g_AR_PATH;
                    }

                    DialogResult dr = dialog.ShowDialog();
                    if (dr == DialogResult.OK || dr == DialogResult.Yes)
                    {
                        g_AR_PATH = dialog.SelectedPath;
                        SDInfo_TreeV.Nodes.Clear();
                        Thread.Sleep(1000);
                        dtSD.Clear();
                        this.SD.dt_myid = 1;
                        this.SD.dt_dir = new DirectoryInfo(dialog.SelectedPath);
                        this.SD.str_Drive = dialog.SelectedPath + "\\";
                        this.SD.GetDriveFileInfoRun = true;
                        this.SD.IsDriveFileRecu = true;
                        dialog.Dispose();
                    }
                    else
                    {
                        // Cancelling restores the cursor and the SD tab at once.
                        dialog.Dispose();
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        SET_SD_tabPg_UI(1);
                    }
                }
            }
        }

        /// <summary>
        /// Switches the SD tab between device and local-folder use. Remote Drive shows the space
        /// labels and the format and overwrite buttons and labels the action button Download.
        /// Select... hides them and labels it Convert, and other entries leave the layout
        /// unchanged.
        /// </summary>
        private void DriveSD_CB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.DriveSD_CB.Text == "Remote Drive")
            {
                this.SDDL_BTN.Text = "      Download";
                this.label6.Visible = true;
                this.label14.Visible = true;
                this.label16.Visible = true;
                this.label25.Visible = true;
                this.Used_LB.Visible = true;
                this.Total_LB.Visible = true;
                this.FormatSD_BTN.Visible = true;
                this.OverWriteSD_BTN.Visible = true;
            }
            else if (this.DriveSD_CB.Text == "Select...")
            {
                this.SDDL_BTN.Text = "    Convert";
                this.label6.Visible = false;
                this.label14.Visible = false;
                this.label16.Visible = false;
                this.label25.Visible = false;
                this.Used_LB.Visible = false;
                this.Total_LB.Visible = false;
                this.FormatSD_BTN.Visible = false;
                this.OverWriteSD_BTN.Visible = false;
            }
        }
    }
}
