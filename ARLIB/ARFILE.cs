using System;
using System.IO;
using System.Text;

namespace ARLIB
{
    public class ARFILE
    {
        private static readonly string[] TriggerNames = { "Push Button", "Schedule", "Threshold", "Remote", "DI" };

        /// <summary>
        /// Converts one recording the way the Configuration Tool's HEXToEU decodes a buffer and
        /// writes name_CHn.txt and name_CHn.csv. It returns the day folder under the application
        /// folder, which is created even when neither output is chosen.
        /// </summary>
        public static string AR_OutputTextFile(string filepath, bool csv, bool txt)
        {
            byte[] buffer = File.ReadAllBytes(filepath);
            string name = Path.GetFileNameWithoutExtension(filepath);
            bool first = buffer[7] == 0 && (buffer[10] == 2 || buffer[10] == 4);
            bool third = !first && !(buffer[4] == 0 && ((buffer[7] == 2 && (buffer[5] == 50 || buffer[5] == 100 || buffer[5] == 200)) ||
                (buffer[7] == 4 && (buffer[5] == 50 || buffer[5] == 100 || buffer[5] == 125))));
            // Day folder from bytes 0-2 (1-3 in the third layout), with the year offset by 2000.
            int d = third ? 1 : 0;
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (buffer[d] + 2000).ToString("D4") + buffer[d + 1].ToString("D2") + buffer[d + 2].ToString("D2"));
            Directory.CreateDirectory(folder);
            if (!csv && !txt)
            {
                return folder;
            }

            int idx, trigger, samplingrate, samplingtime, chans;
            double fullscale = 312.5;
            if (third)
            {
                // Byte 0 is the header length; the channel count may sit in the high nibble.
                idx = buffer[0];
                trigger = buffer[7];
                samplingrate = buffer[8] << 8 | buffer[9];
                samplingtime = buffer[10] << 8 | buffer[11];
                chans = buffer[12] > 8 ? (buffer[12] >> 4) & 0x0F : buffer[12];
                fullscale = (buffer[13] << 8 | buffer[14]) / 100.0;
            }
            else
            {
                // The first layout has the second one's fields 3 bytes further on.
                int o = first ? 3 : 0;
                idx = 8 + o;
                trigger = buffer[3 + o];
                samplingrate = buffer[4 + o] << 8 | buffer[5 + o];
                samplingtime = buffer[6 + o];
                chans = buffer[7 + o];
            }
            if (chans == 2 && samplingrate == 125)
            {
                samplingrate = 200;
            }

            string header = "TriggerType,SamplingRate,DaqTime,Data\r\n";
            string triggertyle = "";
            if (trigger >= 1 && trigger <= 5)
            {
                triggertyle += TriggerNames[trigger - 1] + " Trigger, ";
                header += TriggerNames[trigger - 1] + ",";
            }
            triggertyle += "Sampling Rate(kHZ)=" + samplingrate.ToString() + ", Sampling Period(sec.)=" + samplingtime.ToString();
            header += string.Format("{0},{1},0\r\n", samplingrate, samplingtime);
            if (idx == 80)
            {
                triggertyle += "\r\nDevice Name=" + TextField(buffer, 48, 16);
            }
            if (idx == 48 || idx == 80)
            {
                triggertyle += string.Format("\r\nIP={0}.{1}.{2}.{3}", buffer[16], buffer[17], buffer[18], buffer[19]);
                triggertyle += string.Format("\r\nMAC={0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2}", buffer[20], buffer[21], buffer[22], buffer[23], buffer[24], buffer[25]);
                triggertyle += "\r\nDevice Alias=" + (idx == 48 ? Encoding.Default.GetString(buffer, 26, 20) : TextField(buffer, 26, 20));
            }
            if (idx == 80)
            {
                for (int ch = 0; ch < 4; ch++)
                {
                    triggertyle += string.Format("\r\nCH-{0} Sensitivity={1} (unit:mV)", ch + 1, buffer[68 + ch * 2] << 8 | buffer[69 + ch * 2]);
                }
                triggertyle += string.Format("\r\nTemperature={0}", (buffer[64] << 8 | buffer[65]) * 0.1);
                triggertyle += string.Format("\r\nFW version=v{0}", (buffer[66] << 8 | buffer[67]));
            }
            triggertyle += "\r\n==============================================================\r\n";

            // 2 bytes per channel in each frame; only 2 and 4 channels get a frame size.
            int frame = chans == 4 ? 8 : chans == 2 ? 4 : 0;
            int count = (buffer.Length - idx) / frame;
            for (int ch = 0; ch < frame / 2; ch++)
            {
                // Samples are little-endian and unsigned; the scaled value is truncated to a short.
                short[] values = new short[count];
                for (int cnt = 0; cnt < count; cnt++)
                {
                    int pos = idx + cnt * frame + ch * 2;
                    values[cnt] = (short)((ushort)(buffer[pos + 1] << 8 | buffer[pos]) * fullscale / 1000);
                }
                string file = Path.Combine(folder, name + "_CH" + (ch + 1).ToString());
                if (txt)
                {
                    WriteChannel(file + ".txt", triggertyle, "", values);
                }
                if (csv)
                {
                    WriteChannel(file + ".csv", header, ",,,", values);
                }
            }
            return folder;
        }

        // Text field cut at its first NUL byte.
        private static string TextField(byte[] buffer, int start, int len)
        {
            int end = Array.IndexOf(buffer, (byte)0, start, len);
            return Encoding.UTF8.GetString(buffer, start, (end < 0 ? start + len : end) - start);
        }

        // Replaces the file with the head text and one prefixed value per line.
        private static void WriteChannel(string path, string head, string prefix, short[] values)
        {
            using (StreamWriter sw = new StreamWriter(path))
            {
                sw.Write(head);
                foreach (short v in values)
                {
                    sw.Write(prefix + v.ToString() + "\r\n");
                }
            }
        }
    }
}
