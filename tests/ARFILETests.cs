/*
 * Builds small recordings in three header layouts and checks what ARFILE.AR_OutputTextFile writes
 * for each. Recording puts a header before two frames of 16-bit samples, and
 * ConfigurationToolTests uses it too. The theory writes one recording to the temp folder and calls
 * the converter three times: with neither flag, then with only the second, then with only the
 * first. After each call it checks the per-channel .txt and .csv files in the day folder the call
 * returns, and the finally block removes that folder.
 */
using System;
using System.IO;
using System.Text;
using ARLIB;
using Xunit;

namespace Tests
{
    public class ARFILETests
    {
        // Two frames of raw samples, channels 1-4; a 2-channel recording uses the first two.
        private static readonly ushort[][] Raw = { new ushort[] { 10000, 3, 2000, 65535 }, new ushort[] { 1100, 4100, 100, 32768 } };

        /// <summary>
        /// Samples follow the header frame by frame, channel by channel. With 2 channels the header
        /// has 11 bytes, so the second frame's first sample (1100) lands at 11 + (1 * 2 + 0) * 2 =
        /// 15 as the bytes 76 and 4.
        /// </summary>
        internal static byte[] Recording(int layout, int chans)
        {
            byte[] head;
            if (layout == 1)
            {
                // Push button, rate 125 with 2 channels, 10 s.
                head = new byte[] { 24, 3, 7, 0, 0, 0, 1, 0, 125, 10, 2 };
            }
            else if (layout == 2)
            {
                // Threshold, 100 kHz, 5 s, 4 channels.
                head = new byte[] { 24, 12, 31, 3, 0, 100, 5, 4 };
            }
            else
            {
                // 80-byte header: remote, 50 kHz, 300 s, 0x42 = 4 channels, full scale 31250, a 16-byte name.
                head = new byte[80];
                // The array starts zeroed, so every byte not copied below stays 0.
                new byte[] { 80, 25, 1, 2, 12, 0, 0, 4, 0, 50, 1, 44, 0x42, 0x7A, 0x12, 0, 192, 168, 1, 10, 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E }.CopyTo(head, 0);
                Encoding.ASCII.GetBytes("Lab").CopyTo(head, 26);
                Encoding.ASCII.GetBytes("DataLogger-00001").CopyTo(head, 48);
                new byte[] { 1, 3, 0, 105, 0, 100, 0, 200, 1, 44, 1, 144 }.CopyTo(head, 64);
            }
            // Two frames of two bytes per channel: 4 channels add 16 bytes.
            byte[] buf = new byte[head.Length + 2 * 2 * chans];
            head.CopyTo(buf, 0);
            for (int s = 0; s < 2; s++)
            {
                for (int c = 0; c < chans; c++)
                {
                    int pos = head.Length + (s * chans + c) * 2;
                    // Little-endian: low byte first, and the byte casts drop the other bits.
                    buf[pos] = (byte)Raw[s][c];
                    buf[pos + 1] = (byte)(Raw[s][c] >> 8);
                }
            }
            return buf;
        }

        // values: two per channel, CH1 first.
        [Theory]
        [InlineData(1, "20240307", "Push Button Trigger, Sampling Rate(kHZ)=200, Sampling Period(sec.)=10", "Push Button,200,10,0", new[] { 3125, 343, 0, 1281 })]
        [InlineData(2, "20241231", "Threshold Trigger, Sampling Rate(kHZ)=100, Sampling Period(sec.)=5", "Threshold,100,5,0", new[] { 3125, 343, 0, 1281, 625, 31, 20479, 10240 })]
        [InlineData(3, "20250102", "Remote Trigger, Sampling Rate(kHZ)=50, Sampling Period(sec.)=300\r\nDevice Name=DataLogger-00001\r\nIP=192.168.1.10\r\nMAC=00-1A-2B-3C-4D-5E\r\nDevice Alias=Lab"
            + "\r\nCH-1 Sensitivity=100 (unit:mV)\r\nCH-2 Sensitivity=200 (unit:mV)\r\nCH-3 Sensitivity=300 (unit:mV)\r\nCH-4 Sensitivity=400 (unit:mV)\r\nTemperature=25.9\r\nFW version=v105",
            "Remote,50,300,0", new[] { 3125, 343, 0, 1281, 625, 31, 20479, 10240 })]
        public void ConvertsEachLayoutToTxtAndCsv(int layout, string day, string head, string csvLine, int[] values)
        {
            // Two expected values per channel, so 4 values mean 2 channels and 8 mean 4.
            int chans = values.Length / 2;
            string file = Path.Combine(Path.GetTempPath(), "rec" + layout + ".AR");
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, day);
            File.WriteAllBytes(file, Recording(layout, chans));
            try
            {
                // Directory.GetFiles throws when the folder is missing, so the empty check also
                // shows that the call with both flags false creates the folder yet writes nothing
                // into it.
                Assert.Equal(folder, ARFILE.AR_OutputTextFile(file, false, false));
                Assert.Empty(Directory.GetFiles(folder));
                ARFILE.AR_OutputTextFile(file, false, true);
                Assert.Equal(chans, Directory.GetFiles(folder, "*.txt").Length);
                Assert.Empty(Directory.GetFiles(folder, "*.csv"));
                // The .txt files from the call before remain, so the .csv run brings the count to
                // two per channel.
                Assert.Equal(folder, ARFILE.AR_OutputTextFile(file, true, false));
                Assert.Equal(2 * chans, Directory.GetFiles(folder).Length);
                for (int ch = 0; ch < chans; ch++)
                {
                    string name = Path.Combine(folder, "rec" + layout + "_CH" + (ch + 1));
                    string v0 = values[ch * 2] + "\r\n", v1 = values[ch * 2 + 1] + "\r\n";
                    // A .txt file holds the header line, 62 '=' signs and one value per line; the
                    // .csv has a column header, the settings row and each value after three empty
                    // fields.
                    Assert.Equal(head + "\r\n" + new string('=', 62) + "\r\n" + v0 + v1, File.ReadAllText(name + ".txt"));
                    Assert.Equal("TriggerType,SamplingRate,DaqTime,Data\r\n" + csvLine + "\r\n,,," + v0 + ",,," + v1, File.ReadAllText(name + ".csv"));
                }
            }
            finally
            {
                File.Delete(file);
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
