/*
 * Exercises the search tool's main form by calling its private handlers and reading its private
 * fields through the Driver reflection helpers. Each test gets a freshly shown form and a Driver
 * whose timer answers message boxes and passes any other modal dialog to OnDialog; Dispose closes
 * both. The Netns tests send real searches and settings, then check the grid, labels and
 * per-logger log files. The other tests call the reply parser, command builder, settings dialog
 * and worker completion handler directly. Tests that change a logger set its alias, address and
 * MAC back before ending, so later tests find it as before.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UDP_SEARCH;
using Xunit;

namespace Tests
{
    // Tests marked Netns search, so they run only inside the namespaces of stubs/netns/net.sh (tests/run.sh),
    // with its two logger stand-ins 10.213.7.11 and .12 (MAC 00:0D:E0:00:00:11 and :12).
    public class SearchToolTests : IDisposable
    {
        /// <summary>
        /// The order matters: ChangesNetworkSettingsAndMacOfALogger joins these controls' texts
        /// with spaces, so its expected string lists name, alias, MAC, then the four octets of IP,
        /// mask and gateway in exactly this order.
        /// </summary>
        private static readonly string[] Fields = { "Name_LB", "Alias_TB", "MAC_LB", "IP_1_TB", "IP_2_TB", "IP_3_TB", "IP_4_TB",
            "MK_1_TB", "MK_2_TB", "MK_3_TB", "MK_4_TB", "GW_1_TB", "GW_2_TB", "GW_3_TB", "GW_4_TB" };
        /// <summary>
        /// xunit builds a new instance for each fact, so every test starts with its own form and an
        /// empty grid and receive count.
        /// </summary>
        private readonly Usearch_Form form = new Usearch_Form();
        private readonly Driver ui = new Driver();

        public SearchToolTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            // The form is closed before it is disposed; the driver goes last, which stops its
            // answering timer.
            form.Close();
            form.Dispose();
            ui.Dispose();
        }

        private T Control<T>(string name)
        {
            return Driver.Get<T>(form, name);
        }

        private static TextBox Box(Form dialog, string name)
        {
            return Driver.Get<TextBox>(dialog, name);
        }

        private static string Mac(int n)
        {
            // n is appended as decimal text, not converted to hex, so Mac(99) gives
            // 00:0D:E0:00:00:99.
            return "00:0D:E0:00:00:" + n;
        }

        private DataGridViewRow Row(string mac)
        {
            // Column 5 holds the MAC. Single throws when the MAC is absent or listed twice, which
            // is how SearchListsEachLoggerOnce proves each logger appears once.
            return Control<DataGridView>("USearch_DGV").Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[5].Value == mac);
        }

        private void Wait()
        {
            // Pumps messages until the worker is idle, so its completion handler has run; the test
            // fails after 20 seconds.
            Driver.Pump(() => !Control<BackgroundWorker>("BackgroundWorker1").IsBusy, 20000);
        }

        // Searches from the tools' card only (the guard keeps it off this machine's own cards).
        private void Search()
        {
            Assert.StartsWith("IP: [10.213.7.1] Connection: [br0]", Control<ComboBox>("EthInterface_CB").Text);
            // The private handler is invoked directly rather than the button, so the card check
            // above is the only thing keeping the search on that interface.
            Driver.Click(form, "Usearch_Btn_Click");
            Wait();
        }

        // Selects the grid's second row, as a click would; returns its logger's number.
        private int SelectSecondRow()
        {
            DataGridView grid = Control<DataGridView>("USearch_DGV");
            grid.CurrentCell = grid.Rows[1].Cells[0];
            // Substring(15) drops the 15 characters of "00:0D:E0:00:00:", so "00:0D:E0:00:00:12"
            // parses to 12.
            return int.Parse(((string)grid.Rows[1].Cells[5].Value).Substring(15));
        }

        // Double clicks the logger's row; each step fills the dialog, then OK is pressed, outside the timer's
        // tick so that its message box gets answered; a dialog still open after the last step is closed.
        private void Edit(string mac, params Action<Form>[] steps)
        {
            DataGridViewRow row = Row(mac);
            Control<DataGridView>("USearch_DGV").CurrentCell = row.Cells[0];
            // done counts the steps already run. busy stops the 50 ms timer from queuing a second
            // step while one is still waiting on the dialog.
            int done = 0;
            bool busy = false;
            ui.OnDialog = f =>
            {
                if (!busy && f.DialogResult == DialogResult.None)
                {
                    busy = true;
                    // The step is deferred out of the timer tick. A message box opened by OK then
                    // runs its own loop while the timer keeps ticking, so Answer can reply to it.
                    f.BeginInvoke((Action)(() =>
                    {
                        if (done < steps.Length)
                        {
                            // If OK refuses the input, the dialog stays open with DialogResult
                            // None, and the next tick runs the next step on the same dialog.
                            steps[done++](f);
                            Driver.Click(f, "OK_BTN_Click");
                        }
                        else
                        {
                            f.Close();
                        }
                        busy = false;
                    }));
                }
            };
            // The handler opens the dialog, and the call returns only once it is gone, so done can
            // be checked straight away.
            Driver.Call(form, "USearch_DGV_CellDoubleClick", null, new DataGridViewCellEventArgs(0, row.Index));
            Assert.Equal(steps.Length, done);
            Wait();
        }

        [Fact, Trait("Category", "Netns")]
        public void ListsTheToolsCard()
        {
            ComboBox cards = Control<ComboBox>("EthInterface_CB");
            Assert.Single(cards.Items);
            Assert.StartsWith("IP: [10.213.7.1] Connection: [br0] Card: [", cards.Text);
        }

        [Fact, Trait("Category", "Netns")]
        public void SearchListsEachLoggerOnce()
        {
            Search();
            foreach (int n in new[] { 11, 12 })
            {
                DataGridViewRow row = Row(Mac(n));
                // The first eight cells are the model, alias, IP, mask, gateway, MAC, "OFF" and
                // "1.00"; cells 8 and 9 hold images.
                Assert.Equal(new object[] { "AR-4CH", "Logger" + n, "10.213.7." + n, "255.255.255.0", "10.213.7.1", Mac(n), "OFF", "1.00" },
                    row.Cells.Cast<DataGridViewCell>().Take(8).Select(c => c.Value));
                Assert.IsAssignableFrom<Image>(row.Cells[8].Value);
                Assert.IsAssignableFrom<Image>(row.Cells[9].Value);
            }
            Assert.Equal(2, Control<DataGridView>("USearch_DGV").Rows.Count);
            Assert.Equal("2", Control<Label>("DevTotalCnt_LB").Text);
        }

        [Fact, Trait("Category", "Netns")]
        public void ChangesNetworkSettingsAndMacOfALogger()
        {
            Search();
            string shown = null;
            Edit(Mac(12), f =>
            {
                shown = string.Join(" ", Fields.Select(b => Driver.Get<Control>(f, b).Text)) + " " + Driver.Get<CheckBox>(f, "DHCP_CKB").Checked;
                Box(f, "Alias_TB").Text = "Changed";
                // An empty octet makes the first OK fail with "Can not Empty !!" and leaves the
                // dialog open. The second step fills in 112, and its OK succeeds. That is why
                // exactly one message is expected.
                Box(f, "IP_4_TB").Text = "";
            }, f => Box(f, "IP_4_TB").Text = "112");
            Assert.Equal("AR-4CH Logger12 00:0D:E0:00:00:12 10 213 7 12 255 255 255 0 10 213 7 1 False", shown);
            Assert.Equal(new[] { "Can not Empty !!" }, ui.Messages);
            Assert.Equal("Network Setting OK !!", Control<Label>("label2").Text);
            Assert.Equal(new object[] { "Changed", "10.213.7.112" }, new[] { Row(Mac(12)).Cells[1].Value, Row(Mac(12)).Cells[2].Value });
            // Back to the stand-in's own settings (and MAC, below) for the other tests.
            Edit(Mac(12), f =>
            {
                Box(f, "Alias_TB").Text = "Logger12";
                Box(f, "IP_4_TB").Text = "12";
            });
            Edit(Mac(12), f =>
            {
                // The label's double-click handler runs before MAC_6_TB is written. After this
                // edit, the next search lists the logger only under Mac(99).
                Driver.Click(f, "Label16_DoubleClick");
                Box(f, "MAC_6_TB").Text = "99";
            });
            Search();
            Assert.Equal("10.213.7.12", Row(Mac(99)).Cells[2].Value);
            Assert.DoesNotContain(Control<DataGridView>("USearch_DGV").Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[5].Value == Mac(12));
            // The logger is now found under its new MAC, so the row is looked up by Mac(99) and
            // the last byte is set back to 12.
            Edit(Mac(99), f =>
            {
                Driver.Click(f, "Label16_DoubleClick");
                Box(f, "MAC_6_TB").Text = "12";
            });
        }

        [Fact, Trait("Category", "Netns")]
        public void RebootAndFactorySettingsGoToTheSelectedLogger()
        {
            Search();
            // n comes from whatever logger fills the second row, so the test does not depend on
            // row order; its log file is read below.
            int n = SelectSecondRow();
            Driver.Click(form, "RST_Btn_Click");
            Wait();
            Driver.Click(form, "FACTORY_Btn_Click");
            Wait();
            string log = File.ReadAllText("/tmp/stubnet/stub" + n + ".log");
            // Both commands use mode 65 to the selected MAC, with the REBOOT and FACTORY flags
            // swapped between them.
            Assert.Contains("65,TO=" + Mac(n) + ",REBOOT=1,FACTORY=0 from 10.213.7.1: answered", log);
            Assert.Contains("65,TO=" + Mac(n) + ",REBOOT=0,FACTORY=1 from 10.213.7.1: answered", log);
        }

        [Fact, Trait("Category", "Netns")]
        public void ConfigurationButtonStartsTheToolForTheSelectedLogger()
        {
            Search();
            int n = SelectSecondRow(), pid = 0;
            // The link exists only inside this block; disposing it removes the link again.
            using (Driver.LinkIntoProgramFolder("ConFiguration_Tool.exe"))
            {
                Driver.Click(form, "UCFG_Btn_Click");
                Assert.Empty(ui.Messages);
                // The entries of a process command line are NUL-separated. The match therefore
                // needs the executable name and the selected logger's IP as whole arguments; the
                // process found is then killed.
                Driver.Pump(() => (pid = Driver.Started("ConFiguration_Tool.exe\0" + "10.213.7." + n + "\0")) > 0, 10000);
                System.Diagnostics.Process.GetProcessById(pid).Kill();
            }
        }

        [Fact]
        public void ParsesSearchAndSettingReplies()
        {
            const string reply = "LANNOTRA7188E,60,NAME=AR-8CH,ALIAS=Lab,IP=10.0.0.5,MASK=255.255.0.0,GATEWAY=10.0.0.1,MAC=00:0d:e0:00:00:05,DHCP=1,FWVER=2.10,SDCARD=0,BATT=1\r\n";
            // A reply with a lower-case MAC returns false and is not stored. recvindex ends at 2,
            // from the two upper-case replies only.
            Assert.False((bool)Driver.Call(form, "CmdToArg", reply));
            Driver.Call(form, "CmdToArg", reply.Replace("0d:e0", "0D:E0"));
            Driver.Call(form, "CmdToArg", "LANNOTRA7188E,60,NAME=AR-4CH,ALIAS=B,IP=10.0.0.6,MASK=255.0.0.0,GATEWAY=10.0.0.1,MAC=00:0D:E0:00:00:06,DHCP=0,FWVER=1.00,SDCARD=2\r\n");
            UsearchModule[] m = Control<UsearchModule[]>("UdpModule");
            Assert.Equal(2, Control<int>("recvindex"));
            // DHCP=1 becomes true, while SDCARD and BATT are kept as strings.
            Assert.Equal(new object[] { "AR-8CH", "Lab", "10.0.0.5", "255.255.0.0", "10.0.0.1", "00:0D:E0:00:00:05", true, "2.10", "0", "1" },
                new object[] { m[0].Name, m[0].Alias, m[0].str_ipaddr, m[0].str_mask, m[0].str_gateway, m[0].str_macaddr, m[0].dhcp_en, m[0].FWver, m[0].sdcard_status, m[0].batt_status });
            Assert.Equal(new string[] { "00:0D:E0:00:00:06", null, null }, new[] { m[1].str_macaddr, m[1].sdcard_status, m[1].batt_status });

            // cmdstr holds a setting command to ...:05. A 61 reply then yields true only when its
            // MAC matches that target and it ends in OK; another MAC or FAIL yields false.
            Driver.Set(form, "cmdstr", "LANNOTRA7188E,61,TO=00:0D:E0:00:00:05,ALIAS=Lab,IP=10.0.0.5,MASK=255.255.0.0,GATEWAY=10.0.0.1,DHCP=1");
            Assert.False((bool)Driver.Call(form, "CmdToArg", "LANNOTRA7188E,61,MAC=00:0D:E0:00:00:06,OK\r\n"));
            Assert.False((bool)Driver.Call(form, "CmdToArg", "LANNOTRA7188E,61,MAC=00:0D:E0:00:00:05,FAIL\r\n"));
            Assert.True((bool)Driver.Call(form, "CmdToArg", "LANNOTRA7188E,61,MAC=00:0D:E0:00:00:05,OK\r\n"));
        }

        [Fact]
        public void BuildsSettingMacAndResetCommands()
        {
            UsearchModule m = new UsearchModule
            {
                str_macaddr = "00:0D:E0:00:00:05", Alias = "Lab", str_ipaddr = "10.0.0.5", str_mask = "255.255.0.0", str_gateway = "10.0.0.1",
                dhcp_en = true, macaddr = new byte[] { 0, 0x0D, 0xE0, 0, 0, 0xA9 }, reboot_en = true
            };
            Assert.Equal("LANNOTRA7188E,61,TO=00:0D:E0:00:00:05,ALIAS=Lab,IP=10.0.0.5,MASK=255.255.0.0,GATEWAY=10.0.0.1,DHCP=1", Command(m, 61));
            // Mode 64 writes macaddr as upper-case hex pairs, so the byte 0xA9 appears as A9.
            Assert.Equal("LANNOTRA7188E,64,TO=00:0D:E0:00:00:05,MAC=00:0D:E0:00:00:A9", Command(m, 64));
            Assert.Equal("LANNOTRA7188E,65,TO=00:0D:E0:00:00:05,REBOOT=1,FACTORY=0", Command(m, 65));
        }

        private string Command(UsearchModule m, int mode)
        {
            object[] args = { m, mode, null };
            // GenerateCmd returns its command through a by-ref string, which reflection writes
            // back into args[2].
            typeof(Usearch_Form).GetMethod("GenerateCmd", BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(UsearchModule), typeof(int), typeof(string).MakeByRefType() }, null).Invoke(form, args);
            return (string)args[2];
        }

        [Fact]
        public void SettingsDialogResetsOutOfRangeOctetsAndRefusesEmptyFields()
        {
            UsearchModule m = new UsearchModule { ipaddr = new byte[4], mask = new byte[4], gateway = new byte[4], macaddr = new byte[6] };
            using (NetworkSetting dialog = new NetworkSetting(m, 0))
            {
                Box(dialog, "IP_2_TB").Text = "";
                // An out-of-range octet is reset to 0 at once and reports "Range: 0~255". OK then
                // fails on the still-empty IP_2_TB, so DialogResult stays None.
                Box(dialog, "IP_1_TB").Text = "300";
                Assert.Equal("0", Box(dialog, "IP_1_TB").Text);
                Driver.Click(dialog, "OK_BTN_Click");
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.Equal(new[] { "Range: 0~255", "Can not Empty !!" }, ui.Messages);
                Box(dialog, "IP_2_TB").Text = "7";
                Driver.Click(dialog, "OK_BTN_Click");
                Assert.Equal(DialogResult.OK, dialog.DialogResult);

                // Pasted text that is no number, or more than a byte in a MAC box, is reset too.
                Box(dialog, "IP_3_TB").Text = "10.0";
                Box(dialog, "MAC_2_TB").Text = "1AB";
                Assert.Equal(new[] { "0", "00" }, new[] { Box(dialog, "IP_3_TB").Text, Box(dialog, "MAC_2_TB").Text });
            }
        }

        // The worker ends: a search that found nothing leaves the row buttons off; a setting with
        // no answer yet listens again, and ends in an error after ten seconds.
        [Fact]
        public void SearchOrSettingWithoutAnswer()
        {
            Driver.Call(form, "SET_UDP_UI", 0);
            Driver.Set(form, "cmdstr", "LANNOTRA7188E,60");
            // Completion is raised as cancelled, with no result or error. For a search, the start
            // time only needs to lie in the past.
            Driver.Set(form, "time_start", Environment.TickCount - 5000);
            Driver.Call(form, "BackgroundWorker1_RunWorkerCompleted", null, new RunWorkerCompletedEventArgs(null, null, true));
            Assert.True(Control<Button>("Usearch_Btn").Enabled);
            Assert.False(Control<Button>("RST_Btn").Enabled);

            Driver.Set(form, "cmdstr", "LANNOTRA7188E,61,TO=00:0D:E0:00:00:05");
            Driver.Set(form, "time_start", Environment.TickCount);
            Driver.Call(form, "BackgroundWorker1_RunWorkerCompleted", null, new RunWorkerCompletedEventArgs(null, null, true));
            // The 20-second limit leaves room for the ten seconds the setting keeps listening
            // before it reports the error.
            Driver.Pump(() => Control<Label>("label2").Text == "Network Setting Error", 20000);
        }
    }
}
