/*
 * Runs the SD card tab of the configuration form, working on either a local removable drive or a
 * card in a connected module through ARLIB. A local drive is formatted by running the format
 * command in a hidden cmd.exe; a remote card is formatted, and its overwrite and auto-delete
 * switches are read and written, through ARLIB.ARCONN on apisock or through raw Cmd_send_recv
 * commands. The download and delete buttons only set flags in SD and lock the tab; they do not
 * move any files themselves. ConverAR2Docu hands .AR files to ARLIB.ARFILE, and HEXToEU turns a
 * raw record buffer into per-channel TXT, XLS and CSV files in a day folder under the startup
 * path. SD's switch fields, apisock, IsModuleConnOK and the format checkboxes are the state these
 * methods share.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using ARLIB;
using System.IO;
using System.Diagnostics;   //cmd
using System.Resources;

using excel = Microsoft.Office.Interop.Excel;   //excel
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;   //IPEndPoint . TcpClient

using System.Reflection;

namespace CONFIGURATION
{
    public partial class CFG_Form : Form
    {
        #region SD Card Operations

        /// <summary>
        /// Older raw-command path for a remote format. Sends command 0xA003 and, if the reply
        /// contains "command ok", polls command 0xA004 until the card reports a result. Returns true
        /// only when the status byte reads 0.
        /// </summary>
        private bool SetRemoteFormat()
        {
            bool ret = false;
            int len = 0;
            // The reply buffer is fixed at 9 bytes and passed by ref, so each poll below reuses it
            // and overwrites it.
            byte[] data = new byte[9];

            String returnstatus = "";

            Cmd_send_recv(true, 0xA003, 0, null, 0, ref data, ref len);
            if (len != 0)
            {
                // The whole buffer is decoded, not just the first len bytes, and "command ok" is
                // matched anywhere in it, ignoring case.
                returnstatus = System.Text.Encoding.Default.GetString(data);
                if (returnstatus.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    ret = true;
                }
                else
                {
                    MessageBox.Show("Format Command Error!!", SD_tabPg.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            if (ret)
            {
                // TickCount counts milliseconds, so 300000 gives a five-minute limit; with a
                // 5-second sleep per poll that is about 60 polls before the loop gives up and
                // returns false.
                int TimerOut = Environment.TickCount;

                while (true)
                {
                    if (Environment.TickCount > TimerOut + 300000)
                    {
                        ret = false;
                        break;
                    }
                    else
                    {
                        // Sleep blocks the calling thread for 5 seconds before each status query.
                        Thread.Sleep(5000);
                        Cmd_send_recv(true, 0xA004, 0, null, 0, ref data, ref len);
                        if (len != 0)
                        {
                            returnstatus = System.Text.Encoding.Default.GetString(data);
                            // Both text replies show a warning and let the loop keep polling, so a
                            // repeated reply can show the box again on every poll.
                            if (returnstatus.IndexOf("unsupported command", StringComparison.InvariantCultureIgnoreCase) != -1)
                            {
                                MessageBox.Show("Have an unsupported command (Get Space info) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else if (returnstatus.IndexOf("command failed", StringComparison.InvariantCultureIgnoreCase) != -1)
                            {
                                MessageBox.Show("Command failed (Get Space info) !!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                // Only the first status byte is checked: 0 ends the wait with
                                // success, 7 ends it with failure, and any other value keeps the
                                // loop polling until the time limit.
                                if (data[0] == 0)
                                {
                                    ret = true;
                                    break;
                                }
                                else if (data[0] == 7)
                                {
                                    ret = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Starts a remote format through ARLIB and polls its status every 5 seconds. A negative
        /// status ends the loop with false, 0 ends it with true, and a positive value keeps it
        /// waiting. The loop has no time limit, so it ends only on a zero or negative status.
        /// </summary>
        private bool SetRemoteFormat_New()
        {
            bool ret = true;

            // A negative result from the start call returns at once, without any polling.
            if (ARLIB.ARCONN.AR_SdCard_FormatStart(apisock) < 0)
            {
                return false;
            }
            while(ret)
            {
                Thread.Sleep(5000);
                // The value is read as a percentage, but only its sign and zero are tested here.
                int percentage = ARLIB.ARCONN.AR_SdCard_FormatStatus(apisock);

                if (percentage < 0)
                {
                    //fail
                    ret = false;
                }
                else
                {
                    if (percentage == 0)
                    {
                        //finish
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Asks the user to confirm, then formats either the local removable drive whose letter
        /// starts DriveSD_CB.Text, or the remote card when the text is exactly "Remote Drive". It
        /// always ends by refreshing the space information and calling SET_SD_tabPg_UI with 1,
        /// mirroring the call with 0 at the start.
        /// </summary>
        private void FormatSD_BTN_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Start drive formatting" + "\r\n\r\n" + " Do you really want to continues ?", "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            
            SET_SD_tabPg_UI(0);
            this.Cursor = Cursors.WaitCursor;

            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                // The drive letter with its colon is compared with the start of the combo box
                // text, so "E:\" matches an entry starting with "E:" but not "Remote Drive".
                if (d.Name.Substring(0, 1) + ":" == DriveSD_CB.Text.Substring(0, 2))
                {
                    // A drive whose letter matches but that is not removable is skipped without
                    // any message.
                    if (d.DriveType == DriveType.Removable)
                    {
                        Process _proc = null;

                        // The format command runs inside an interactive cmd.exe whose input and
                        // output are redirected. The program then answers the command's prompts by
                        // writing blank lines to its input.
                        _proc = new Process();
                        _proc.StartInfo.FileName = @"cmd.exe";
                        _proc.StartInfo.UseShellExecute = false; // required to redirect
                        _proc.StartInfo.RedirectStandardInput = true; // Enable StandardInput
                        _proc.StartInfo.RedirectStandardOutput = true;  // Enable StandardOutput
                        _proc.StartInfo.RedirectStandardError = true;   // Enable StandardError
                        _proc.StartInfo.CreateNoWindow = true;  // Hide child windows.
                        _proc.Start();
                        // The drive name "E:\" gives "format E: /FS:FAT32 /Q /A:32K", which asks
                        // for a quick FAT32 format with a 32 KB allocation unit.
                        String cmd = @"format " + d.Name.Substring(0, 2) + " /FS:FAT32 /Q /A:32K";
                        _proc.StandardInput.WriteLine(cmd);
                        // The extra blank line answers the first confirmation prompt from format.
                        _proc.StandardInput.WriteLine("\r\n");
                        // Each output line that does not contain Application.StartupPath gets
                        // another blank line in reply, so later prompts also receive an Enter. The
                        // loop stops at the first line that contains the path, such as a cmd
                        // prompt line when the shell runs in that folder, or at the end of output.
                        while (!_proc.StandardOutput.EndOfStream)
                        {
                            cmd = _proc.StandardOutput.ReadLine();
                            if (cmd.Contains(Application.StartupPath) == true)
                            {
                                break;
                            }
                            else
                            {
                                _proc.StandardInput.WriteLine("\r\n");
                            }
                        }
                        // "exit" ends the cmd session, and Close then releases the Process object.
                        _proc.StandardInput.WriteLine("exit");
                        _proc.Close();
                        Thread.Sleep(2000);

                        this.Cursor = Cursors.Default;
                        MessageBox.Show("Format OK !!", SD_tabPg.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
                        SDInfo_TreeV.Nodes.Clear();
                        // Only the first matching drive is formatted.
                        break;
                    }
                }
            }

            // The remote check runs after the local loop and does not depend on it. Only
            // SetRemoteFormat_New is used here, not the older raw-command version.
            if (IsModuleConnOK && (DriveSD_CB.Text == "Remote Drive"))
            {
                if (SetRemoteFormat_New())
                {
                    Thread.Sleep(1000);

                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Format OK !!", SD_tabPg.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
                    SDInfo_TreeV.Nodes.Clear();
                    GetRemoteSpaceInfo_New();
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show("Format Error !!" + "\r\n\r\n" + "OR" + "\r\n\r\n" + "Do not detect card !!", SD_tabPg.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
                }

            }
            // The selection handler is called directly with null arguments, so it must not rely on
            // sender or e. It runs after both the local and the remote paths, then the tab is
            // unlocked.
            DriveSD_CB_SelectedIndexChanged(null, null);    //Get SD space information
            SET_SD_tabPg_UI(1);
        }
        /// <summary>
        /// Reads the two switches with raw command 0xA007: byte 0 holds the overwrite flag and byte
        /// 1 the auto-delete flag. Each byte sets its SD field and button image. A value other than
        /// 0 or 1 leaves that field and image unchanged.
        /// </summary>
        private bool GetOverWrite_Del_SD()
        {
            bool ret = true;

            int len = 0;

            byte[] data = new byte[16];
            // A false from the send only sets ret for the moment; the len check below decides the
            // result, so any reply with len > 0 returns true.
            if (!Cmd_send_recv(false, 0xA007, 0, null, 0, ref data, ref len))
            {
                ret = false;
            }

            if (len > 0)
            {
                if (data[0] == 0x00)
                {
                    SD.OverWriteSD_SwitchStatus = false;
                    OverWriteSD_BTN.Image = Properties.Resources.switch_off2;
                }
                else if (data[0] == 0x01)
                {
                    SD.OverWriteSD_SwitchStatus = true;
                    OverWriteSD_BTN.Image = Properties.Resources.switch_on2;
                }

                if (data[1] == 0x00)
                {
                    SD.AutoDelSD_SwitchStatus = false;
                    AutoDelSD_BTN.Image = Properties.Resources.switch_off2;
                }
                else if (data[1] == 0x01)
                {
                    SD.AutoDelSD_SwitchStatus = true;
                    AutoDelSD_BTN.Image = Properties.Resources.switch_on2;
                }
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Reads the auto-delete and overwrite switches through ARLIB straight into the SD fields
        /// by ref, and sets each button image from the value read. An image is updated only when
        /// its own read succeeds.
        /// </summary>
        private bool GetOverWrite_Del_SD_New()
        {
            bool ret = false;

            if (ARLIB.ARCONN.AR_SdCard_GetPrmFileDelete(apisock, ref SD.AutoDelSD_SwitchStatus) < 0)
            {
                ret = false;
            }
            else
            {
                ret = true;
                if (SD.AutoDelSD_SwitchStatus)
                    AutoDelSD_BTN.Image = Properties.Resources.switch_on2;
                else
                    AutoDelSD_BTN.Image = Properties.Resources.switch_off2;
            }

            // A failed second read makes the result false; a failed first read stays false.
            if (ARLIB.ARCONN.AR_SdCard_GetPrmFileOverWrite(apisock, ref SD.OverWriteSD_SwitchStatus) < 0)
            {
                ret = false;
            }
            else
            {
                if (SD.OverWriteSD_SwitchStatus)
                    OverWriteSD_BTN.Image = Properties.Resources.switch_on2;
                else
                    OverWriteSD_BTN.Image = Properties.Resources.switch_off2;
            }
            return ret;
        }
        /// <summary>
        /// Writes both switches with raw command 0xA008 in a 5-byte packet. Bytes 0 and 1 hold the
        /// big-endian length 5, byte 2 holds the overwrite flag, byte 3 holds the auto-delete flag,
        /// and byte 4 holds the XOR of bytes 0 to 3. For example, with overwrite on and auto-delete
        /// off, the bytes 00 05 01 00 give 0^5^1^0 = 0x04.
        /// </summary>
        private bool SetOverWrite_Del_SD()
        {
            bool ret = true;

            byte[] data = new byte[50];
            int len = 0;

            CountSchedule = SCH_DGV.Rows.Count;

            ushort PacketLength = (ushort)(2 + 1 + 1 + 1);
            byte[] Packet = new byte[PacketLength];
            int Index = 0;
            Packet[0] = (byte)((PacketLength & 0xFF00) >> 8);
            Packet[1] = (byte)(PacketLength & 0x00FF);
            Index = 2;

            if (SD.OverWriteSD_SwitchStatus)
                Packet[Index] = 0x01;
            else if (!SD.OverWriteSD_SwitchStatus)
                Packet[Index] = 0x00;
            Index = 3;
            if (SD.AutoDelSD_SwitchStatus)
                Packet[Index] = 0x01;
            else if (!SD.AutoDelSD_SwitchStatus)
                Packet[Index] = 0x00;

            // The checksum byte starts at zero from the new array, so XOR-ing the first four bytes
            // into it gives their plain XOR.
            for (int i = 0; i < (PacketLength - 1); i++)
                Packet[PacketLength - 1] ^= Packet[i];
     
            // As in the read, the send result is replaced by the reply check: only a reply
            // containing "command ok" returns true.
            if (!Cmd_send_recv(true, 0xA008, 0, Packet, PacketLength, ref data, ref len))
            {
                ret = false;
            }
            if (len > 0)
            {
                String ReturnMessageinString = System.Text.Encoding.Default.GetString(data);
                

                if (ReturnMessageinString.IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1)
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
        /// Writes auto-delete first. Overwrite is written only if that first write succeeds, so the
        /// method returns true only when both writes succeed.
        /// </summary>
        private bool SetOverWrite_Del_SD_New()
        {
            bool ret = false;

            if (ARLIB.ARCONN.AR_SdCard_SetPrmFileDelete(apisock, SD.AutoDelSD_SwitchStatus) < 0)
            {
                ret = false;
            }
            else
            {
                ret = true;
            }
            if (ret)
            {
                if (ARLIB.ARCONN.AR_SdCard_SetPrmFileOverWrite(apisock, SD.OverWriteSD_SwitchStatus) < 0)
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Flips the button image to the opposite state, flips the field, then sends both switches.
        /// Toggling one switch therefore also rewrites the other with its current value.
        /// </summary>
        private void OverWriteSD_BTN_Click(object sender, EventArgs e)
        {
            if (SD.OverWriteSD_SwitchStatus)
                OverWriteSD_BTN.Image = Properties.Resources.switch_off2;
            else if (!SD.OverWriteSD_SwitchStatus)
                OverWriteSD_BTN.Image = Properties.Resources.switch_on2;
            SD.OverWriteSD_SwitchStatus = !SD.OverWriteSD_SwitchStatus;
            
            SetOverWrite_Del_SD_New();
        }
        private void AutoDelSD_BTN_Click(object sender, EventArgs e)
        {
            if (SD.AutoDelSD_SwitchStatus)
                AutoDelSD_BTN.Image = Properties.Resources.switch_off2;
            else if (!SD.AutoDelSD_SwitchStatus)
                AutoDelSD_BTN.Image = Properties.Resources.switch_on2;
            SD.AutoDelSD_SwitchStatus = !SD.AutoDelSD_SwitchStatus;

            SetOverWrite_Del_SD_New();
        }
        /// <summary>
        /// Resets SD.ConvCnt and marks a download. When connected to the remote drive, it first
        /// calls SetDownloadListFile with 0 and null. Both branches then lock the tab, show the
        /// wait cursor and set SD.ConvertRun, so the work itself runs outside this handler.
        /// </summary>
        private void SDDL_BTN_Click(object sender, EventArgs e)
        {
            SD.ConvCnt = 0;
            SD.Click_Download = true;
            if (IsModuleConnOK && (DriveSD_CB.Text == "Remote Drive"))
            {
                SetDownloadListFile(0, null);
                SET_SD_tabPg_UI(0);
                this.Cursor = Cursors.WaitCursor;   //Set cursor as wait cursor
                SD.ConvertRun = true;
            }
            else
            {
                SET_SD_tabPg_UI(0);
                this.Cursor = Cursors.WaitCursor;   //Set cursor as wait cursor
                SD.ConvertRun = true;
            }
        }
        /// <summary>
        /// Opens the application folder through the shell, the folder under which HEXToEU creates
        /// its day folders.
        /// </summary>
        private void SDOP_BTN_Click(object sender, EventArgs e)
        {
            Process.Start(Application.StartupPath);
        }
        /// <summary>
        /// Same pattern as the download button, but it sets SD.Click_Delete. The remote and local
        /// branches do the same steps.
        /// </summary>
        private void SDDEL_BTN_Click(object sender, EventArgs e)
        {
            SD.ConvCnt = 0;
            SD.Click_Delete = true;
            if (IsModuleConnOK && (DriveSD_CB.Text == "Remote Drive"))
            {
                SET_SD_tabPg_UI(0);
                this.Cursor = Cursors.WaitCursor;   //Set cursor as wait cursor
                SD.ConvertRun = true;
            }
            else
            {
                SET_SD_tabPg_UI(0);
                this.Cursor = Cursors.WaitCursor;   //Set cursor as wait cursor
                SD.ConvertRun = true;
            }
        }
        /// <summary>
        /// Opens the file without showing the dialog, only to check that it can be read. For a name
        /// containing ".AR" or ".ar" anywhere, it closes the stream before ARLIB converts the file.
        /// ARLIB receives the CSV and TXT checkbox states and returns an output folder, and
        /// SD.ConvCnt counts each conversion. Mixed case such as ".Ar" falls to the else branch and
        /// is only closed.
        /// </summary>
        private void ConverAR2Docu(string filepath)
        {
            Stream myStream;
            OpenFileDialog openFile1 = new OpenFileDialog();
            openFile1.FileName = filepath;
            if ((myStream = openFile1.OpenFile()) != null)
            {
                if (openFile1.FileName.Contains(".AR") == true || openFile1.FileName.Contains(".ar") == true)
                {
                    // The name without extension is taken here so the moved file can keep it, as
                    // in "...\artmpfile\rec1.AR", which gives "rec1".
                    string filename = Path.GetFileNameWithoutExtension(openFile1.FileName);
                     
                    myStream.Dispose();
                    myStream.Close();

                    string path = ARLIB.ARFILE.AR_OutputTextFile(filepath, SD_CSV_CKB.Checked, SD_TXT_CKB.Checked);
                    SD.ConvCnt++;
                    // A source path containing "artmpfile" is moved into the folder returned by
                    // ARLIB as name.AR, replacing any file already there. Other sources stay in
                    // place.
                    if (filepath.Contains("artmpfile"))
                    {
                        path = path + "\\" + filename + ".AR";
                        if (File.Exists(path))
                        {
                            File.Delete(path);
                        }
                        File.Move(filepath, path);
                    }
                }
                else
                    myStream.Close();
            }
        }
        #endregion

        #region HexToEU
        /// <summary>
        /// Reads the header of a raw record in one of three layouts, builds an info text and a CSV
        /// header from it, and scales the samples that follow. It then writes each channel to the
        /// output formats that are checked, inside a day folder under the startup path, and returns
        /// that folder. The folder name is the first date byte plus 2000 in four digits, followed
        /// by the next two bytes in two digits each. The first two layouts are tested in order; any
        /// buffer matching neither falls to the third.
        /// </summary>
        private string HEXToEU(Byte[] buffer, int len, ref string filename)
        {
            int ChannelCount = 1000;
            int binlen = 0;
            int idx = 0;
            string dayfolder = "";
            string header = "TriggerType,SamplingRate,DaqTime,Data\r\n";
            string triggertyle = "";
            int samplingrate = 0;
            int samplingtime = 0;
            double fullscale = 312.5;

            // Layout with an 11-byte header. Bytes 0 to 2 give the date, byte 6 the trigger, bytes
            // 7 and 8 the rate in big-endian order (so byte 7 must be 0), byte 9 the period and
            // byte 10 the channel count of 2 or 4.
            if (buffer[7] == 0 && (buffer[10] == 2 || buffer[10] == 4))
            {
                idx = 11;
                binlen = len - idx;
                dayfolder = Application.StartupPath + @"\" + (buffer[0] + 2000).ToString("D4") + buffer[1].ToString("D2")  + buffer[2].ToString("D2");
                if (!Directory.Exists(dayfolder))
                    Directory.CreateDirectory(dayfolder);
                
                // When no output format is checked, the folder is still created and returned, but
                // no sample is read.
                if (SD_XLS_CKB.Checked == false && SD_CSV_CKB.Checked == false && SD_TXT_CKB.Checked == false)
                {
                    return dayfolder;
                }
                ChannelCount = buffer[10];
                if (buffer[6] == 1)
                {
                    triggertyle += "Push Button Trigger, ";
                    header += "Push Button,";
                }
                else if (buffer[6] == 2)
                {
                    triggertyle += "Schedule Trigger, ";
                    header += "Schedule,";
                }
                else if (buffer[6] == 3)
                {
                    triggertyle += "Threshold Trigger, ";
                    header += "Threshold,";
                }
                else if (buffer[6] == 4)
                {
                    triggertyle += "Remote Trigger, ";
                    header += "Remote,";
                }
                else if (buffer[6] == 5)
                {
                    triggertyle += "DI Trigger, ";
                    header += "DI,";
                }
                samplingrate = buffer[7] << 8 | buffer[8];
                // A two-channel rate of 125 is reported as 200, in the info text, the CSV header
                // and the sheet names.
                if (ChannelCount == 2 && samplingrate == 125)
                    samplingrate = 200;
                triggertyle += "Sampling Rate(kHZ)=" + samplingrate.ToString();
                samplingtime = buffer[9];
                triggertyle += ", Sampling Period(sec.)=" + samplingtime.ToString();
                header += string.Format("{0},{1},0\r\n", samplingrate, samplingtime);

            }
            else if (buffer[4] == 0 && ((buffer[7] == 2 && (buffer[5] == 50 || buffer[5] == 100 || buffer[5] == 200)) ||
                (buffer[7] == 4 && (buffer[5] == 50 || buffer[5] == 100 || buffer[5] == 125))))
            {
                // Layout with an 8-byte header, accepted only for 2 channels at rate 50, 100 or
                // 200, or 4 channels at 50, 100 or 125. Byte 3 gives the trigger, bytes 4 and 5
                // the rate, byte 6 the period and byte 7 the channel count.
                idx = 8;
                binlen = len - idx;
                dayfolder = Application.StartupPath + @"\" + (buffer[0] + 2000).ToString("D4") + buffer[1].ToString("D2")  + buffer[2].ToString("D2");
                if (!Directory.Exists(dayfolder))
                    Directory.CreateDirectory(dayfolder);

                if (SD_XLS_CKB.Checked == false && SD_CSV_CKB.Checked == false && SD_TXT_CKB.Checked == false)
                {
                    return dayfolder;
                }
                ChannelCount = buffer[7];
                if (buffer[3] == 1)
                {
                    triggertyle += "Push Button Trigger, ";
                    header += "Push Button,";
                }
                else if (buffer[3] == 2)
                {
                    triggertyle += "Schedule Trigger, ";
                    header += "Schedule,";
                }
                else if (buffer[3] == 3)
                {
                    triggertyle += "Threshold Trigger, ";
                    header += "Threshold,";
                }
                else if (buffer[3] == 4)
                {
                    triggertyle += "Remote Trigger, ";
                    header += "Remote,";
                }
                else if (buffer[3] == 5)
                {
                    triggertyle += "DI Trigger, ";
                    header += "DI,";
                }
                samplingrate = buffer[4] << 8 | buffer[5];
                if (ChannelCount == 2 && samplingrate == 125)
                    samplingrate = 200;
                triggertyle += "Sampling Rate(kHZ)=" + samplingrate.ToString();
                samplingtime = buffer[6];
                triggertyle += ", Sampling Period(sec.)=" + samplingtime.ToString();
                header += string.Format("{0},{1},0\r\n", samplingrate, samplingtime);
            }
            else
            {
                // Variable layout: byte 0 gives the header length and the sample start, bytes 1 to
                // 3 the date, byte 7 the trigger, bytes 8 and 9 the rate, and bytes 10 and 11 a
                // two-byte period. Only this layout reads a full scale from the buffer; the other
                // two keep 312.5.
                idx = buffer[0];
                binlen = len - idx;      //count the binary length
                dayfolder = Application.StartupPath + @"\" + (buffer[1] + 2000).ToString("D4") + buffer[2].ToString("D2")  + buffer[3].ToString("D2");
                if (!Directory.Exists(dayfolder))
                    Directory.CreateDirectory(dayfolder);

                if (SD_XLS_CKB.Checked == false && SD_CSV_CKB.Checked == false && SD_TXT_CKB.Checked == false)
                {
                    return dayfolder;
                }

                // A count above 8 is taken from the high nibble. For example, 0x42 (66) becomes
                // (66 >> 4) & 0x0F = 4.
                ChannelCount = buffer[12];
                if (buffer[12] > 8)
                {
                    ChannelCount = (buffer[12] >> 4) & 0x0F;
                }
                if (buffer[7] == 1)
                {
                    triggertyle += "Push Button Trigger, ";
                    header += "Push Button,";
                }
                else if (buffer[7] == 2)
                {
                    triggertyle += "Schedule Trigger, ";
                    header += "Schedule,";
                }
                else if (buffer[7] == 3)
                {
                    triggertyle += "Threshold Trigger, ";
                    header += "Threshold,";
                }
                else if (buffer[7] == 4)
                {
                    triggertyle += "Remote Trigger, ";
                    header += "Remote,";
                }
                else if (buffer[7] == 5)
                {
                    triggertyle += "DI Trigger, ";
                    header += "DI,";
                }
                samplingrate = buffer[8] << 8 | buffer[9];
                if (ChannelCount == 2 && samplingrate == 125)
                    samplingrate = 200;
                triggertyle += "Sampling Rate(kHZ)=" + samplingrate.ToString();
                samplingtime = buffer[10] << 8 | buffer[11];
                triggertyle += ", Sampling Period(sec.)=" + samplingtime.ToString();
                header += string.Format("{0},{1},0\r\n", samplingrate, samplingtime);
                // Full scale is the two-byte value divided by 100. E.g. 31250 gives 312.5.
                fullscale = (buffer[13] << 8 | buffer[14]) / 100.0;
            }

            #region 寫入TXT
            // Extra device details exist only when the header length is 48 or 80, which only the
            // variable layout can give. IP comes from bytes 16 to 19 and the MAC from bytes 20 to
            // 25 in hex. For length 48, the 20-byte alias at 26 is decoded in full, including any
            // zero bytes.
            if (idx == 48)
            {
                byte[] tmpbyte = new Byte[20];
                triggertyle += string.Format("\r\nIP={0}.{1}.{2}.{3}", buffer[16], buffer[17], buffer[18], buffer[19]);
                triggertyle += string.Format("\r\nMAC={0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", buffer[20], buffer[21], buffer[22], buffer[23], buffer[24], buffer[25]);
                Array.Clear(tmpbyte, 0, 20);
                Array.Copy(buffer, 26, tmpbyte, 0, 20);
                triggertyle += string.Format("\r\nDevice Alias={0}", System.Text.Encoding.Default.GetString(tmpbyte));
            }
            else if (idx == 80)
            {
                // For length 80, the name (16 bytes at 48) and the alias (20 bytes at 26) are
                // decoded as UTF-8 up to the first zero byte. The four sensitivities come from
                // big-endian pairs at 68 to 75, the temperature from 64 and 65 times 0.1 (253
                // gives 25.3), and the firmware number from 66 and 67.
                Byte[] tmpbyte = new Byte[20];
                int cnt = 0;
                Array.Copy(buffer, 48, tmpbyte, 0, 16);
                for (cnt = 0; cnt < tmpbyte.Length; cnt++)
                    if (tmpbyte[cnt] == '\0')
                        break;
                triggertyle += string.Format("\r\nDevice Name={0}", System.Text.Encoding.UTF8.GetString(tmpbyte, 0, cnt));
                triggertyle += string.Format("\r\nIP={0}.{1}.{2}.{3}", buffer[16], buffer[17], buffer[18], buffer[19]);
                triggertyle += string.Format("\r\nMAC={0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", buffer[20], buffer[21], buffer[22], buffer[23], buffer[24], buffer[25]);
                Array.Clear(tmpbyte, 0, 20);
                Array.Copy(buffer, 26, tmpbyte, 0, 20);
                for (cnt = 0; cnt < tmpbyte.Length; cnt++)
                    if (tmpbyte[cnt] == '\0')
                        break;
                triggertyle += string.Format("\r\nDevice Alias={0}", System.Text.Encoding.UTF8.GetString(tmpbyte, 0, cnt));
                triggertyle += string.Format("\r\nCH-1 Sensitivity={0} (unit:mV)", buffer[68] << 8 | buffer[69]);
                triggertyle += string.Format("\r\nCH-2 Sensitivity={0} (unit:mV)", buffer[70] << 8 | buffer[71]);
                triggertyle += string.Format("\r\nCH-3 Sensitivity={0} (unit:mV)", buffer[72] << 8 | buffer[73]);
                triggertyle += string.Format("\r\nCH-4 Sensitivity={0} (unit:mV)", buffer[74] << 8 | buffer[75]);
                triggertyle += string.Format("\r\nTemperature={0}", (buffer[64] << 8 | buffer[65]) * 0.1);
                triggertyle += string.Format("\r\nFW version=v{0}", (buffer[66] << 8 | buffer[67]));
            }
            #endregion
            triggertyle += "\r\n==============================================================\r\n";
            // Each frame holds one 2-byte sample per channel: 8 bytes for 4 channels, 4 bytes for
            // 2. Any other channel count leaves framelen at 0, and the integer divisions below
            // then throw DivideByZeroException.
            int framelen = 0;
            if (ChannelCount == 4)
            {
                framelen = 8;
            }
            else if (ChannelCount == 2)
            {
                framelen = 4;
            }
            // The number of samples is binlen / framelen, so trailing bytes that do not fill a
            // frame are dropped. For example, 1000 data bytes with 4 channels give 125 samples per
            // channel.
            ushort[] CH1_B = new ushort[binlen / framelen];
            ushort[] CH2_B = new ushort[binlen / framelen];
            ushort[] CH3_B = new ushort[binlen / framelen];
            ushort[] CH4_B = new ushort[binlen / framelen];
            short[] CH1 = new short[binlen / framelen];
            short[] CH2 = new short[binlen / framelen];
            short[] CH3 = new short[binlen / framelen];
            short[] CH4 = new short[binlen / framelen];
            // Samples are little-endian unsigned 16-bit values scaled by fullscale / 1000 and
            // truncated to short. For example, 0x1000 (4096) × 312.5 / 1000 gives 1280. Channels 3
            // and 4 are filled only for 4-channel data; otherwise they stay zero.
            for (int cnt = 0; cnt < binlen / framelen; cnt++)
            {
                CH1_B[cnt] = (ushort)(buffer[idx + cnt * framelen + 1] << 8 | buffer[idx + cnt * framelen]);
                CH2_B[cnt] = (ushort)(buffer[idx + cnt * framelen + 3] << 8 | buffer[idx + cnt * framelen + 2]);
                CH1[cnt] = (short)(CH1_B[cnt] * fullscale / 1000);
                CH2[cnt] = (short)(CH2_B[cnt] * fullscale / 1000);
                if (ChannelCount == 4)
                {
                    CH3_B[cnt] = (ushort)(buffer[idx + cnt * framelen + 5] << 8 | buffer[idx + cnt * framelen + 4]);
                    CH4_B[cnt] = (ushort)(buffer[idx + cnt * framelen + 7] << 8 | buffer[idx + cnt * framelen + 6]);
                    CH3[cnt] = (short)(CH3_B[cnt] * fullscale / 1000);
                    CH4[cnt] = (short)(CH4_B[cnt] * fullscale / 1000);
                }
            }
            // Each channel gets its own name_CHn.txt. An existing file is deleted first, then the
            // info text is written, followed by one value per line.
            if (SD_TXT_CKB.Checked)
            {
                String SaveTxtCH1 = dayfolder + @"\" + filename + "_CH1" + @".txt";
                if (File.Exists(SaveTxtCH1))
                {
                    File.Delete(SaveTxtCH1);
                }
                FileStream myFileStreamtxtChanel1 = new FileStream(SaveTxtCH1, FileMode.Create);
                StreamWriter myStreamWritertxt1 = new StreamWriter(myFileStreamtxtChanel1);
                string SaveTxtCH2 = dayfolder + @"\" + filename + "_CH2" + @".txt";
                if (File.Exists(SaveTxtCH2))
                {
                    File.Delete(SaveTxtCH2);
                }
                FileStream myFileStreamtxtChanel2 = new FileStream(SaveTxtCH2, FileMode.Create);
                StreamWriter myStreamWritertxt2 = new StreamWriter(myFileStreamtxtChanel2);
                myStreamWritertxt1.Write(triggertyle);
                myStreamWritertxt2.Write(triggertyle);
                for (int cnt = 0; cnt < binlen / framelen; cnt++)
                {
                    myStreamWritertxt1.Write(CH1[cnt].ToString() + "\r\n");
                    myStreamWritertxt2.Write(CH2[cnt].ToString() + "\r\n");
                }

                myStreamWritertxt1.Close();
                myStreamWritertxt2.Close();
                myFileStreamtxtChanel1.Dispose();
                myFileStreamtxtChanel2.Dispose();
                if (ChannelCount == 4)
                {
                    String SaveTxtCH3 = dayfolder + @"\" + filename + "_CH3" + @".txt";
                    if (File.Exists(SaveTxtCH3))
                    {
                        File.Delete(SaveTxtCH3);
                    }
                    FileStream myFileStreamtxtChanel3 = new FileStream(SaveTxtCH3, FileMode.Create);
                    StreamWriter myStreamWritertxt3 = new StreamWriter(myFileStreamtxtChanel3);
                    String SaveTxtCH4 = dayfolder + @"\" + filename + "_CH4" + @".txt";
                    if (File.Exists(SaveTxtCH4))
                    {
                        File.Delete(SaveTxtCH4);
                    }
                    FileStream myFileStreamtxtChanel4 = new FileStream(SaveTxtCH4, FileMode.Create);
                    StreamWriter myStreamWritertxt4 = new StreamWriter(myFileStreamtxtChanel4);
                    myStreamWritertxt3.Write(triggertyle);
                    myStreamWritertxt4.Write(triggertyle);
                    for (int cnt = 0; cnt < binlen / framelen; cnt++)
                    {
                        myStreamWritertxt3.Write(CH3[cnt].ToString() + "\r\n");
                        myStreamWritertxt4.Write(CH4[cnt].ToString() + "\r\n");
                    }
                    
                    myStreamWritertxt3.Close();
                    myStreamWritertxt4.Close();
                    myFileStreamtxtChanel3.Dispose();
                    myFileStreamtxtChanel4.Dispose();
                }
            }
            #region 寫入.xls
            // Excel runs hidden with alerts off. Each channel goes to its own sheet named like
            // "100k_10S_CH1", from the rate and period. Sheets 2 to 4 are each added after the
            // previous one so their indexes match the channel numbers.
            if (SD_XLS_CKB.Checked)
            {
                excel.Application m_xlApp = null;
                excel.Workbook m_xlBook = null;
                excel.Worksheet SheetCH1 = null;
                excel.Worksheet SheetCH2 = null;
                excel.Worksheet SheetCH3 = null;
                excel.Worksheet SheetCH4 = null;
                m_xlApp = new excel.Application();
                m_xlApp.Workbooks.Add(true);
                m_xlApp.DisplayAlerts = false;//獎項物件設為False 避免Excel提示訊息
                m_xlApp.Visible = false;
                m_xlBook = m_xlApp.Workbooks.get_Item(1);
                m_xlBook.Activate();
                SheetCH1 = (excel.Worksheet)m_xlBook.Worksheets.get_Item(1);
                SheetCH1.Name = samplingrate.ToString() + "k_" + samplingtime.ToString() + "S_CH1";
                m_xlBook.Sheets.Add(System.Type.Missing, m_xlBook.Worksheets.get_Item(1), 1, System.Type.Missing);
                SheetCH2 = (excel.Worksheet)m_xlBook.Worksheets.get_Item(2);
                SheetCH2.Name = samplingrate.ToString() + "k_" + samplingtime.ToString() + "S_CH2";
                // 1048576 is the row limit of an Excel worksheet, so samples are buffered in
                // blocks of that many rows and each block fills one column.
                object[,] SaveToExcelCH1 = new object[1048576, 1];
                object[,] SaveToExcelCH2 = new object[1048576, 1];
                for (int cnt = 0; cnt < binlen / framelen; cnt++)
                {
                    // Sample cnt lands in row cnt % 1048576 + 1 of column cnt / 1048576 + 1. For
                    // example, sample 1048576 goes to row 1 of column 2.
                    int t = (cnt / 1048576);
                    SaveToExcelCH1[cnt % 1048576, 0] = CH1[cnt];
                    SaveToExcelCH2[cnt % 1048576, 0] = CH2[cnt];
                    // A block is written when it is full or at the last sample. The whole block is
                    // assigned each time, so unused rows of a last partial block are written as
                    // empty cells. New arrays follow each write.
                    if ((cnt % 1048576 == 1048575) || (cnt == (binlen / framelen) - 1))
                    {
                        excel.Range range3 = (excel.Range)SheetCH1.get_Range(SheetCH1.Cells[1, t + 1], SheetCH1.Cells[1, t + 1]).get_Resize(1048576, 1);
                        range3.Value2 = SaveToExcelCH1;
                        range3.EntireColumn.AutoFit();

                        excel.Range range4 = (excel.Range)SheetCH2.get_Range(SheetCH2.Cells[1, t + 1], SheetCH2.Cells[1, t + 1]).get_Resize(1048576, 1);
                        range4.Value2 = SaveToExcelCH2;
                        range4.EntireColumn.AutoFit();
                        SaveToExcelCH1 = new object[1048576, 1];
                        SaveToExcelCH2 = new object[1048576, 1];
                    }
                }
                // CH3 + CH4 ---------------------------------------------------
                if (ChannelCount == 4)
                {
                    m_xlBook.Sheets.Add(System.Type.Missing, m_xlBook.Worksheets.get_Item(2), 1, System.Type.Missing);
                    SheetCH3 = (excel.Worksheet)m_xlBook.Worksheets.get_Item(3);
                    SheetCH3.Name = samplingrate.ToString() + "k_" + samplingtime.ToString() + "S_CH3";
                    m_xlBook.Sheets.Add(System.Type.Missing, m_xlBook.Worksheets.get_Item(3), 1, System.Type.Missing);
                    SheetCH4 = (excel.Worksheet)m_xlBook.Worksheets.get_Item(4);
                    SheetCH4.Name = samplingrate.ToString() + "k_" + samplingtime.ToString() + "S_CH4";
                    // Channels 3 and 4 reuse the two buffer variables; the flush at the last
                    // sample of the loop above has already replaced them with empty arrays.
                    for (int cnt = 0; cnt < binlen / framelen; cnt++)
                    {
                        int t = (cnt / 1048576);
                        SaveToExcelCH1[cnt % 1048576, 0] = CH3[cnt];
                        SaveToExcelCH2[cnt % 1048576, 0] = CH4[cnt];
                        if ((cnt % 1048576 == 1048575) || (cnt == (binlen / framelen) - 1))
                        {
                            excel.Range range3 = (excel.Range)SheetCH3.get_Range(SheetCH3.Cells[1, t + 1], SheetCH3.Cells[1, t + 1]).get_Resize(1048576, 1);
                            range3.Value2 = SaveToExcelCH1;
                            range3.EntireColumn.AutoFit();

                            excel.Range range4 = (excel.Range)SheetCH4.get_Range(SheetCH4.Cells[1, t + 1], SheetCH4.Cells[1, t + 1]).get_Resize(1048576, 1);
                            range4.Value2 = SaveToExcelCH2;
                            range4.EntireColumn.AutoFit();
                            SaveToExcelCH1 = new object[1048576, 1];
                            SaveToExcelCH2 = new object[1048576, 1];
                        }
                    }
                }
                if (SD_XLS_CKB.Checked)
                {
                    // SaveCopyAs writes name.xls after deleting any existing file. The workbook is
                    // then closed without saving, Excel is quit and its COM object released.
                    String SaveExcelxls = dayfolder + @"\" + filename + @".xls";
                    if (File.Exists(SaveExcelxls))
                    {
                        File.Delete(SaveExcelxls);
                    }
                    m_xlBook.SaveCopyAs(SaveExcelxls);
                }
                m_xlBook.Close(false, Type.Missing, Type.Missing);
                m_xlApp.Quit();
                Marshal.ReleaseComObject(m_xlApp);
            }
            #endregion
            // Each channel gets name_CHn.csv. The header has a title row and then trigger, rate,
            // period and 0; for example, trigger 2, rate 100 and period 10 give
            // "Schedule,100,10,0".
            if (SD_CSV_CKB.Checked)
            {
                string SaveCsv1 = dayfolder + @"\" + filename + @"_CH1" + @".csv";
                if (File.Exists(SaveCsv1))
                {
                    File.Delete(SaveCsv1);
                }
                FileStream myFileStreamCh1 = new FileStream(SaveCsv1, FileMode.Create);
                StreamWriter myStreamWriter1 = new StreamWriter(myFileStreamCh1);

                string SaveCsv2 = dayfolder + @"\" + filename + @"_CH2" + @".csv";
                if (File.Exists(SaveCsv2))
                {
                    File.Delete(SaveCsv2);
                }
                FileStream myFileStreamCh2 = new FileStream(SaveCsv2, FileMode.Create);
                StreamWriter myStreamWriter2 = new StreamWriter(myFileStreamCh2);
                myStreamWriter1.Write(header);
                myStreamWriter2.Write(header);
                for (int cnt = 0; cnt < binlen / framelen; cnt++)
                {
                    // The three leading commas put every value in the fourth column, Data, under
                    // the header.
                    myStreamWriter1.Write(",,,"+ CH1[cnt].ToString() + "\r\n");
                    myStreamWriter2.Write(",,," + CH2[cnt].ToString() + "\r\n");
                }

                myStreamWriter1.Close();
                myStreamWriter2.Close();
                myFileStreamCh1.Dispose();
                myFileStreamCh2.Dispose();
                if (ChannelCount == 4)
                {
                    string SaveCsv3 = dayfolder + @"\" + filename + @"_CH3" + @".csv";
                    if (File.Exists(SaveCsv3))
                    {
                        File.Delete(SaveCsv3);
                    }
                    FileStream myFileStreamCh3 = new FileStream(SaveCsv3, FileMode.Create);
                    StreamWriter myStreamWriter3 = new StreamWriter(myFileStreamCh3);

                    string SaveCsv4 = dayfolder + @"\" + filename + @"_CH4" + @".csv";
                    if (File.Exists(SaveCsv4))
                    {
                        File.Delete(SaveCsv4);
                    }
                    FileStream myFileStreamCh4 = new FileStream(SaveCsv4, FileMode.Create);
                    StreamWriter myStreamWriter4 = new StreamWriter(myFileStreamCh4);
                    myStreamWriter3.Write(header);
                    myStreamWriter4.Write(header);
                    for (int cnt = 0; cnt < binlen / framelen; cnt++)
                    {
                        myStreamWriter3.Write(",,," + CH3[cnt].ToString() + "\r\n");
                        myStreamWriter4.Write(",,," + CH4[cnt].ToString() + "\r\n");
                    }
                    myStreamWriter3.Close();
                    myStreamWriter4.Close();
                    myFileStreamCh3.Dispose();
                    myFileStreamCh4.Dispose();
                }
            }
            // The day folder is returned on every path, whatever the formats chosen.
            return dayfolder;
        }
        #endregion
    }
}
