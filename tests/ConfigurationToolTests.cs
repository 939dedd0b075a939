using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CONFIGURATION;
using Xunit;

namespace Tests
{
    // Each job of the Configuration Tool through CFG_Form's own handlers, against the logger
    // stand-in at 127.0.0.1 (card folder "remote"); local recordings sit in "local".
    public class ConfigurationToolTests : IDisposable
    {
        private static readonly string program = Driver.ProgramFolder;
        /// <summary>
        /// Recordings built with layout 2 are converted into this day folder, as ARFILETests shows
        /// for that layout.
        /// </summary>
        private readonly string day = Path.Combine(program, "20241231");
        private readonly CFG_Form form = new CFG_Form();
        private readonly Driver ui = new Driver();
        private readonly string local = Path.Combine(Path.GetTempPath(), "cfglocal");
        private readonly string remote = Path.Combine(Path.GetTempPath(), "cfgremote");
        private readonly DeviceStub.Logger logger;
        // 3224 bytes: three pieces on the data port.
        private readonly byte[] big = ARFILETests.Recording(2, 4).Concat(new byte[3200]).ToArray();

        public ConfigurationToolTests()
        {
            form.Show();
            Directory.CreateDirectory(Path.Combine(local, "LOG"));
            Directory.CreateDirectory(Path.Combine(remote, "LOG1"));
            Directory.CreateDirectory(Path.Combine(remote, "LOG2"));
            File.WriteAllBytes(Path.Combine(remote, "LOG1", "A.ar"), big);
            File.WriteAllBytes(Path.Combine(remote, "LOG1", "B.ar"), ARFILETests.Recording(2, 4));
            File.WriteAllBytes(Path.Combine(remote, "LOG2", "C.ar"), ARFILETests.Recording(2, 4));
            // The model name "AR-4CH" is what the form's title ends with once connected, and 4 is
            // the channel count.
            logger = new DeviceStub.Logger(remote, "127.0.0.1", "AR-4CH", "Stand-in", "00:0D:E0:00:00:01", 4);
            logger.Start();
        }

        public void Dispose()
        {
            // Clears the form's SDLOGWorkerRun field before the form closes.
            Driver.Set(form, "SDLOGWorkerRun", false);
            form.Close();
            form.Dispose();
            ui.Dispose();
            logger.Stop();
            // Downloads and conversions write into the program folder, so its day folder and LOG1
            // are removed along with the temp folders.
            foreach (string dir in new[] { local, remote, day, Path.Combine(program, "LOG1") })
            {
                if (Directory.Exists(dir))
                {
                    Directory.Delete(dir, true);
                }
            }
            File.Delete(Path.Combine(Application.StartupPath, "DLIST.ini"));
        }

        private T Control<T>(string name)
        {
            return Driver.Get<T>(form, name);
        }

        private string Status()
        {
            return Control<ToolStripStatusLabel>("MsgtoolStripStatusLabel").Text;
        }

        /// <summary>
        /// Pumps 200 ms so the status label shows the outcome before the callers read it.
        /// </summary>
        private void Connect(string address)
        {
            Control<TextBox>("IPAddress_textBox").Text = address;
            Driver.Click(form, "Conn_BTN_Click");
            Driver.Pump(200);
        }

        private void Connect()
        {
            Connect("127.0.0.1");
            Assert.Equal("Connected", Status());
        }

        private void WaitIdle()
        {
            // Idle means the default cursor is back and SD's ConvertRun is false, waited for up to
            // 30 s; the extra 300 ms lets the last updates land.
            Driver.Pump(() => form.Cursor == Cursors.Default && !Driver.Get<SDMMC>(form, "SD").ConvertRun, 30000);
            Driver.Pump(300);
        }

        private TreeView Tree()
        {
            return Control<TreeView>("SDInfo_TreeV");
        }

        // Memory Card tab, Remote Drive, Browse: the folder list.
        private void BrowseRemote()
        {
            Control<TabControl>("tabControl1").SelectedIndex = 1;
            Driver.Click(form, "DrivePATH_BTN_Click");
            Driver.Pump(() => Tree().Nodes.Count > 0 && form.Cursor == Cursors.Default, 30000);
        }

        // Right click on a folder, Reload: its files.
        private TreeNode Reload(int folder)
        {
            TreeNode node = Tree().Nodes[folder];
            Tree().SelectedNode = node;
            Driver.Click(form, "Reload_toolStripMenuItem_Click");
            Driver.Pump(() => Tree().Nodes[folder].Nodes.Count > 0, 30000);
            return Tree().Nodes[folder];
        }

        // Select..., browse to the local folder: the tree of recordings.
        private void BrowseLocal()
        {
            Control<TabControl>("tabControl1").SelectedIndex = 1;
            // g_AR_PATH is set to the local folder before the click, and the tree then shows that
            // folder's contents.
            Driver.Set(form, "g_AR_PATH", local);
            Driver.Click(form, "DrivePATH_BTN_Click");
            Driver.Pump(() => Tree().Nodes.Count > 0, 10000);
        }

        private void SetSchedule(string time)
        {
            // The picker gets today's date plus the given time, so "09:30" becomes today at 9:30.
            Control<DateTimePicker>("START_DTPICK").Value = DateTime.Today + TimeSpan.Parse(time);
        }

        /// <summary>
        /// Each row is its first three cells joined by spaces, such as "09:30 20 5".
        /// </summary>
        private string[] Schedule()
        {
            return Control<DataGridView>("SCH_DGV").Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells[0].Value + " " + r.Cells[1].Value + " " + r.Cells[2].Value).ToArray();
        }

        [Fact]
        public void ConnectsAndRefusesBadAddressesOrNoLogger()
        {
            Connect("127.0.0.300");
            Assert.Equal("IP Address Format Error", Status());
            Connect("127.0.0.3");
            Assert.Equal("Connect Fail - 1", Status());
            Connect();
            Assert.EndsWith(" || AR-4CH", form.Text);
            // After connecting, the form sets up its controls: six sampling rates, a maximum of
            // 120 for the scheduled length, trigger mode None, a third tab and the clock button
            // enabled.
            Assert.Equal(new[] { "125", "100", "50", "20", "10", "5" }, Control<ComboBox>("PUSHSRATE_CB").Items.Cast<string>());
            Assert.Equal(120, Control<NumericUpDown>("SCHACQ_NUMUPDN").Maximum);
            Assert.Equal("None", Control<ComboBox>("TriggerMode_CB").Text);
            Assert.Equal(3, Control<TabControl>("tabControl1").TabPages.Count);
            Assert.True(Control<Button>("RTC_BTN").Enabled);
            Assert.Equal("Idle", Control<ToolStripStatusLabel>("StatustoolStripStatusLabel").Text);
        }

        [Fact]
        public void Disconnects()
        {
            Connect();
            Driver.Click(form, "DisConn_BTN_Click");
            Driver.Pump(200);
            Assert.Equal("DisConnected", Status());
            // Disconnecting removes the third tab and turns the clock button off again.
            Assert.Equal(2, Control<TabControl>("tabControl1").TabPages.Count);
            Assert.True(Control<Button>("Conn_BTN").Enabled);
            Assert.False(Control<Button>("RTC_BTN").Enabled);
        }

        [Fact]
        public void CalibratesTheClock()
        {
            Connect();
            Driver.Click(form, "RTC_BTN_Click");
            Driver.Pump(200);
            Assert.Equal("RTC calibration OK", Status());
            // The logger keeps the time the form sent, which must be no more than 10 s before now
            // and no more than 2 s after it.
            Assert.InRange((DateTime.Now - logger.LastClock.Value).TotalSeconds, -2, 10);
        }

        [Fact]
        public void DownloadsAndUploadsDaqSettings()
        {
            Connect();
            ComboBox mode = Control<ComboBox>("TriggerMode_CB");
            // Trigger mode index 2 with an empty schedule is refused, and this is the only message
            // shown.
            mode.SelectedIndex = 2;
            Driver.Click(form, "SDEV_BTN_Click");
            Assert.Equal(new[] { "DO NOT find any schedule" }, ui.Messages);

            mode.SelectedIndex = 0;
            Control<ComboBox>("PUSHSRATE_CB").SelectedIndex = 2;
            Control<NumericUpDown>("PUSHACQ_NUMUPDN").Value = 30;
            Control<ComboBox>("DISRATE_CB").SelectedIndex = 1;
            Control<NumericUpDown>("DI_NUMUPDN").Value = 20;
            for (int ch = 1; ch <= 4; ch++)
            {
                Control<NumericUpDown>("SENSITIVITY_CH_" + ch + "_NUMUPDN").Value = 1000 * ch;
            }
            Control<ComboBox>("SCHSRATE_CB").SelectedIndex = 3;
            Control<NumericUpDown>("SCHACQ_NUMUPDN").Value = 5;
            SetSchedule("09:30");
            Driver.Click(form, "SCHADD_BTN_Click");
            Driver.Click(form, "SDEV_BTN_Click");
            Assert.Equal("Download settings to Device - OK. ", ui.Messages.Last());

            // Changed here, then uploaded back from the device.
            mode.SelectedIndex = 4;
            Control<NumericUpDown>("PUSHACQ_NUMUPDN").Value = 1;
            Control<NumericUpDown>("SENSITIVITY_CH_3_NUMUPDN").Value = 0;
            Control<DataGridView>("SCH_DGV").Rows.Clear();
            Driver.Click(form, "LDEV_BTN_Click");
            Assert.Equal("Upload settings from Device - OK. ", ui.Messages.Last());
            Assert.Equal("Push Button", mode.Text);
            // Every value matches what was sent: index 2 of the rate list 125, 100, 50 gives "50",
            // sensitivity 1000 * 3 gives 3000, and the row reads 09:30, rate index 3 ("20") and
            // length 5.
            Assert.Equal(new object[] { "50", 30m, "100", 20m, 3000m, "09:30 20 5" }, new object[] {
                Control<ComboBox>("PUSHSRATE_CB").Text, Control<NumericUpDown>("PUSHACQ_NUMUPDN").Value,
                Control<ComboBox>("DISRATE_CB").Text, Control<NumericUpDown>("DI_NUMUPDN").Value,
                Control<NumericUpDown>("SENSITIVITY_CH_3_NUMUPDN").Value, Schedule().Single() });
        }

        [Fact]
        public void EditsTheScheduleKeepingTenMinutesApart()
        {
            Connect();
            foreach (string time in new[] { "08:00", "08:05", "09:00", "08:30" })
            {
                SetSchedule(time);
                Driver.Click(form, "SCHADD_BTN_Click");
            }
            // 08:05 is five minutes after 08:00 and is refused; 08:30 is placed between 08:00 and
            // 09:00, so the rows stay sorted by time.
            Assert.Equal(new[] { "08:00", "08:30", "09:00" }, Schedule().Select(r => r.Substring(0, 5)));

            DataGridView grid = Control<DataGridView>("SCH_DGV");
            grid.CurrentCell = grid[0, 1];
            SetSchedule("08:40");
            Driver.Click(form, "SCHMOD_BTN_Click");
            SetSchedule("08:55");
            Driver.Click(form, "SCHMOD_BTN_Click");
            // Moving the 08:30 row to 08:40 is allowed; moving it on to 08:55, five minutes before
            // 09:00, is refused, which with 08:05 makes the two messages counted below.
            Assert.Equal(new[] { "08:00", "08:40", "09:00" }, Schedule().Select(r => r.Substring(0, 5)));
            grid.CurrentCell = grid[0, 0];
            Driver.Click(form, "SCHDEL_BTN_Click");
            Assert.Equal(new[] { "08:40", "09:00" }, Schedule().Select(r => r.Substring(0, 5)));
            Assert.Equal(2, ui.Messages.Count(m => m == "It have to be larger than 10 minutes between Schedules !!"));

            // A row moved just past the last entry is checked against the last.
            SetSchedule("10:00");
            Driver.Click(form, "SCHADD_BTN_Click");
            grid.CurrentCell = grid[0, 0];
            SetSchedule("10:05");
            Driver.Click(form, "SCHMOD_BTN_Click");
            // 10:00 is an hour after 09:00 and is added; moving 08:40 to 10:05 puts it five
            // minutes past 10:00, so the rows stay as they were.
            Assert.Equal(new[] { "08:40", "09:00", "10:00" }, Schedule().Select(r => r.Substring(0, 5)));
        }

        [Fact]
        public void SavesAndLoadsDaqSettingsFile()
        {
            string ini = Path.Combine(Path.GetTempPath(), "daq.ini");
            // Removed first so a file left by an earlier run cannot pass the checks.
            File.Delete(ini);
            Connect();
            Control<ComboBox>("TriggerMode_CB").SelectedIndex = 1;
            Control<ComboBox>("DISRATE_CB").SelectedIndex = 4;
            Control<NumericUpDown>("SENSITIVITY_CH_2_NUMUPDN").Value = 65535;
            SetSchedule("07:15");
            Driver.Click(form, "SCHADD_BTN_Click");
            Control<SaveFileDialog>("saveFileDialog1").FileName = ini;
            Driver.Click(form, "SFILE_BTN_Click");
            // The file is text with the trigger mode written as MODE= followed by its name.
            Assert.Contains("MODE=Digital Input", File.ReadAllText(ini));

            Control<ComboBox>("TriggerMode_CB").SelectedIndex = 4;
            Control<ComboBox>("DISRATE_CB").SelectedIndex = 0;
            Control<NumericUpDown>("SENSITIVITY_CH_2_NUMUPDN").Value = 0;
            Control<DataGridView>("SCH_DGV").Rows.Clear();
            Control<OpenFileDialog>("openFileDialog1").FileName = ini;
            Driver.Click(form, "LFILE_BTN_Click");
            File.Delete(ini);
            Assert.Empty(ui.Messages);
            // Loading restores the mode, the rate at index 4 ("10"), the sensitivity and the
            // schedule row without any message.
            Assert.Equal(new object[] { "Digital Input", "10", 65535m, "07:15 5 1" }, new object[] {
                Control<ComboBox>("TriggerMode_CB").Text, Control<ComboBox>("DISRATE_CB").Text,
                Control<NumericUpDown>("SENSITIVITY_CH_2_NUMUPDN").Value, Schedule().Single() });
        }

        [Fact]
        public void ShowsRemoteDriveSwitchesFoldersAndFiles()
        {
            Connect();
            Control<TabControl>("tabControl1").SelectedIndex = 1;
            Assert.Equal("Remote Drive", Control<ComboBox>("DriveSD_CB").Text);
            // The card sizes are shown as soon as the tab opens, without browsing.
            Assert.Equal("4,194,304", Control<Label>("Total_LB").Text);
            Assert.Equal("04 (0 %)", Control<Label>("Used_LB").Text);
            Driver.Click(form, "OverWriteSD_BTN_Click");
            Driver.Click(form, "AutoDelSD_BTN_Click");
            // AutoDel flips the logger's flag on each click, so the second click turns it off
            // again.
            Assert.True(logger.Overwrite && logger.DeleteAfter);
            Driver.Click(form, "AutoDelSD_BTN_Click");
            Assert.False(logger.DeleteAfter);

            BrowseRemote();
            // Folders show their file counts; sizes are bytes / 1024 with one decimal: A.ar is
            // 3224 / 1024 = 3.1 KB and B.ar is 24 / 1024 = 0.0 KB.
            Assert.Equal(new[] { "LOG1(2)", "LOG2(1)" }, Tree().Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "A.ar (3.1KB)", "B.ar (0.0KB)" }, Reload(0).Nodes.Cast<TreeNode>().Select(n => n.Text));

            // A card space query that fails leaves the sizes unknown.
            logger.Stop();
            // Leaving the tab and coming back queries the card again, which now fails.
            Control<TabControl>("tabControl1").SelectedIndex = 0;
            Control<TabControl>("tabControl1").SelectedIndex = 1;
            Assert.Equal("N/A", Control<Label>("Total_LB").Text);
        }

        [Fact]
        public void DownloadsCheckedRemoteFilesConvertsAndAutoDeletes()
        {
            Connect();
            BrowseRemote();
            // Checking the LOG1 node takes both its files; with AutoDel on, they are removed from
            // the card once downloaded.
            Reload(0).Checked = true;
            Control<CheckBox>("SD_TXT_CKB").Checked = true;
            Driver.Click(form, "AutoDelSD_BTN_Click");
            using (Driver.LinkIntoProgramFolder("LOG1"))
            {
                Driver.Click(form, "SDDL_BTN_Click");
                ListView list = Control<ListView>("SDDL_ListView");
                // Waits up to 90 s until both files are listed and each third column reads
                // Deleted.
                Driver.Pump(() => list.Items.Count == 2 && list.Items.Cast<ListViewItem>().All(i => i.SubItems[2].Text == "Deleted"), 90000);
                Assert.Equal(2, Control<TabControl>("tabControl1").SelectedIndex);
            }
            // The three pieces of A.ar come back as the same 3224 bytes.
            Assert.Equal(big, File.ReadAllBytes(Path.Combine(program, "LOG1", "A.ar")));
            // Only .txt was chosen: 2 recordings times 4 channels give 8 files, in the 20241231
            // folder taken from their headers.
            Assert.Equal(8, Directory.GetFiles(day, "*.txt").Length);
            Assert.Empty(Directory.GetFiles(Path.Combine(remote, "LOG1")));
            // LOG2 was not checked, so C.ar stays.
            Assert.True(File.Exists(Path.Combine(remote, "LOG2", "C.ar")));
        }

        [Fact]
        public void DeletesCheckedRemoteFilesAndFormatsTheCard()
        {
            Connect();
            BrowseRemote();
            // Only B.ar, the second file of LOG1, is checked.
            Reload(0).Nodes[1].Checked = true;
            Driver.Click(form, "SDDEL_BTN_Click");
            WaitIdle();
            Assert.Equal(new[] { "A.ar" }, Directory.GetFiles(Path.Combine(remote, "LOG1")).Select(Path.GetFileName));

            Driver.Click(form, "FormatSD_BTN_Click");
            Assert.Equal("Format OK !!", ui.Messages.Last());
            // Formatting empties the whole card folder, the folders themselves and LOG2 included.
            Assert.Empty(Directory.GetFileSystemEntries(remote));
        }

        [Fact]
        public void ConvertsAndDeletesCheckedLocalRecordings()
        {
            // Upper-case names, as the tool itself writes them, are recordings too.
            File.WriteAllBytes(Path.Combine(local, "LOG", "A.AR"), ARFILETests.Recording(2, 4));
            File.WriteAllBytes(Path.Combine(local, "LOG", "B.AR"), ARFILETests.Recording(2, 4));
            File.WriteAllBytes(Path.Combine(local, "C.AR"), ARFILETests.Recording(2, 4));
            BrowseLocal();

            // Files of the chosen folder first, then its sub-folders with their files.
            Assert.Equal(new[] { "C.AR", "LOG" }, new[] { Tree().Nodes[0].Text, Tree().Nodes[1].Text });
            Assert.Equal(2, Tree().Nodes[1].Nodes.Count);
            Tree().Nodes[1].Checked = true;
            // Checking LOG counts its two files.
            Assert.Equal("2", Control<Label>("SelFileCnt_LB").Text);
            Control<CheckBox>("SD_TXT_CKB").Checked = true;
            Control<CheckBox>("SD_CSV_CKB").Checked = true;
            Driver.Click(form, "SDDL_BTN_Click");
            WaitIdle();
            Assert.Equal("2", Control<Label>("ConvFileCnt_LB").Text);
            // 2 recordings times 4 channels times .txt and .csv make 16; C.AR was not checked, so
            // none of its files exist.
            Assert.Equal(16, Directory.GetFiles(day).Length);
            Assert.False(File.Exists(Path.Combine(day, "C_CH1.txt")));

            Tree().Nodes[1].Checked = false;
            // Now only C.AR is checked, so deleting leaves both files in LOG.
            Tree().Nodes[0].Checked = true;
            Driver.Click(form, "SDDEL_BTN_Click");
            WaitIdle();
            Assert.False(File.Exists(Path.Combine(local, "C.AR")));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(local, "LOG")).Length);
        }

        [Fact]
        public void StartsTheSearchTool()
        {
            int pid = 0;
            using (Driver.LinkIntoProgramFolder("Search_Tool.exe"))
            {
                Driver.Click(form, "Usearch_BTN_Click");
                Assert.Empty(ui.Messages);
                // Waits up to 10 s for Driver.Started to report a process id above zero, then ends
                // that process so it does not outlive the test.
                Driver.Pump(() => (pid = Driver.Started("Search_Tool.exe\0")) > 0, 10000);
                Process.GetProcessById(pid).Kill();
            }
        }
    }
}
