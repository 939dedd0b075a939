using System;
using System.IO;
using System.Windows.Forms;
using CONFIGURATION;
using Xunit;

namespace Tests
{
    public class ConfigurationToolTests : IDisposable
    {
        private readonly CFG_Form form = new CFG_Form();
        private readonly Driver ui = new Driver();
        private readonly string card = Path.Combine(Path.GetTempPath(), "cfgcard");
        private readonly string day = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "20241231");

        public ConfigurationToolTests()
        {
            form.Show();
            Directory.CreateDirectory(Path.Combine(card, "LOG"));
        }

        public void Dispose()
        {
            Driver.Set(form, "SDLOGWorkerRun", false);
            form.Close();
            form.Dispose();
            ui.Dispose();
            Directory.Delete(card, true);
            if (Directory.Exists(day))
            {
                Directory.Delete(day, true);
            }
        }

        private T Control<T>(string name)
        {
            return Driver.Get<T>(form, name);
        }

        // Select..., browse to a folder, build the tree; returns the tree.
        private TreeView BrowseLocal()
        {
            Control<TabControl>("tabControl1").SelectedIndex = 1;
            Driver.Set(form, "g_AR_PATH", card);
            Driver.Click(form, "DrivePATH_BTN_Click");
            TreeView tree = Control<TreeView>("SDInfo_TreeV");
            Driver.Pump(() => tree.Nodes.Count > 0, 10000);
            return tree;
        }

        [Fact]
        public void ConvertsCheckedLocalRecordingsFromAFolder()
        {
            File.WriteAllBytes(Path.Combine(card, "LOG", "A.ar"), ARFILETests.Recording(2, 4));
            File.WriteAllBytes(Path.Combine(card, "LOG", "B.ar"), ARFILETests.Recording(2, 4));
            File.WriteAllBytes(Path.Combine(card, "C.ar"), ARFILETests.Recording(2, 4));
            TreeView tree = BrowseLocal();

            // Files of the chosen folder first, then its sub-folders with their files.
            Assert.Equal(new[] { "C.ar", "LOG" }, new[] { tree.Nodes[0].Text, tree.Nodes[1].Text });
            Assert.Equal(2, tree.Nodes[1].Nodes.Count);
            tree.Nodes[1].Checked = true;
            Assert.Equal("2", Control<Label>("SelFileCnt_LB").Text);

            Control<CheckBox>("SD_TXT_CKB").Checked = true;
            Control<CheckBox>("SD_CSV_CKB").Checked = true;
            Driver.Click(form, "SDDL_BTN_Click");
            Driver.Pump(() => Control<Label>("ConvFileCnt_LB").Text == "2" && form.Cursor == Cursors.Default, 20000);

            Assert.Equal(16, Directory.GetFiles(day).Length);
            Assert.True(File.Exists(Path.Combine(day, "B_CH4.csv")));
            Assert.False(File.Exists(Path.Combine(day, "C_CH1.txt")));
        }
    }
}
