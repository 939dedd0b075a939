/*
 * Sends the PC's local time to the device as one framed command, and sets the DAQ and SD tabs'
 * state as the user moves between tabs. SetRtcTime brackets its exchange with
 * Switch_LWIP_HANDLER(1) before and Switch_LWIP_HANDLER(0) after, so once the first switch
 * succeeds the handler is switched back on every path. SET_DAQ_tabPg_UI is the lock the schedule
 * handlers call with 0 before an edit and with 1 afterwards.
 */
using System;
using System.Text;

using System.Net.Sockets;
using System.Windows.Forms;
using ARLIB;

namespace CONFIGURATION
{
    public partial class CFG_Form
    {
        /// <summary>
        /// Returns true only when the reply is accepted and the handler switches back; if switching
        /// to mode 1 fails, nothing is sent.
        /// </summary>
        private bool SetRtcTime()
        {

            if (!Switch_LWIP_HANDLER(1))
            {
                return false;
            }

            bool ret = false;

            byte[] recv = new byte[64];
            int recvlen = 0;

            // Frame of 9 bytes: [0..1] the total length big-endian, here 0x00 0x09; [2..7] year,
            // month, day, hour, minute, second; [8] the XOR of bytes 0 to 7.
            UInt16 ch = 9;//cnt=9,lrc=1
            byte[] sendBuffer = new byte[ch];
            int ptr = 0;
            sendBuffer[ptr++] = (byte)((ch & 0xFF00) >> 8);
            sendBuffer[ptr++] = (byte)(ch & 0x00FF);


            // Each field is the two-digit local value of one reading of the clock, so the year
            // goes out as 0 to 99.
            DateTime now = DateTime.Now;
            sendBuffer[ptr + 0] = Convert.ToByte(now.ToString("yy"));
            sendBuffer[ptr + 1] = Convert.ToByte(now.ToString("MM"));
            sendBuffer[ptr + 2] = Convert.ToByte(now.ToString("dd"));
            sendBuffer[ptr + 3] = Convert.ToByte(now.ToString("HH"));
            sendBuffer[ptr + 4] = Convert.ToByte(now.ToString("mm"));
            sendBuffer[ptr + 5] = Convert.ToByte(now.ToString("ss"));

            //CHECK SUM
            for (int i = 0; i < ch - 1; i++)
            {
                // Byte 8 starts at zero because new arrays are zeroed, so it ends as the XOR of
                // bytes 0 through 7.
                sendBuffer[ch - 1] ^= sendBuffer[i];
            }
            // Cmd_send_recv gets command 0xa009 and the full 9-byte frame; the reply is written
            // into recv and its length into recvlen.
            if (!Cmd_send_recv(false, 0xa009, 0, sendBuffer, ch, ref recv, ref recvlen))
            {
                Switch_LWIP_HANDLER(0);
                return ret;
            }

            // Success needs a reply containing "command ok" in any case; a send that fails switches
            // the handler back with mode 0 and returns false.
            if (recvlen > 0)
            {
                // The whole 64-byte buffer is decoded with Encoding.Default before the search.
                if (Encoding.Default.GetString(recv).IndexOf("command ok", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    ret = true;
                }
            }

            // Even after an accepted reply, a failure to switch back makes the result false.
            if (!Switch_LWIP_HANDLER(0))
            {
                return false;
            }

            return ret;
        }

        /// <summary>
        /// Selecting tab index 1 refreshes that tab and runs SearchDrive; selecting any other tab
        /// while SD.IsDriveFileRecu is set clears that flag and restores the default cursor.
        /// </summary>
        private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 1)
            {
                SET_SD_tabPg_UI(1);
                SearchDrive();
            }

            if (SD.IsDriveFileRecu == true)
            {
                if (tabControl1.SelectedIndex != 1)
                {
                    SD.IsDriveFileRecu = false;
                    Cursor = Cursors.Default;
                }
            }


        }

        /// <summary>
        /// Mode 0 disables and mode 1 enables the same trigger, device, file, push, DI, schedule
        /// and sensitivity controls; any other mode changes nothing.
        /// </summary>
        private void SET_DAQ_tabPg_UI(int mode)
        {
            bool value;

            if (mode == 0)
            {
                value = false;

                TriggerMode_CB.Enabled = value;
                SDEV_BTN.Enabled = value;
                LDEV_BTN.Enabled = value;
                SFILE_BTN.Enabled = value;
                LFILE_BTN.Enabled = value;

                PUSHACQ_NUMUPDN.Enabled = value;
                PUSHSRATE_CB.Enabled = value;

                DI_NUMUPDN.Enabled = value;
                DISRATE_CB.Enabled = value;

                SCH_DGV.Enabled = value;
                SCHADD_BTN.Enabled = value;
                SCHDEL_BTN.Enabled = value;
                SCHMOD_BTN.Enabled = value;
                START_DTPICK.Enabled = value;
                SCHACQ_NUMUPDN.Enabled = value;
                SCHSRATE_CB.Enabled = value;

                SENSITIVITY_CH_1_NUMUPDN.Enabled = value;
                SENSITIVITY_CH_2_NUMUPDN.Enabled = value;
                SENSITIVITY_CH_3_NUMUPDN.Enabled = value;
                SENSITIVITY_CH_4_NUMUPDN.Enabled = value;
            }
            else if (mode == 1)
            {
                value = true;

                TriggerMode_CB.Enabled = value;
                SDEV_BTN.Enabled = value;
                LDEV_BTN.Enabled = value;
                SFILE_BTN.Enabled = value;
                LFILE_BTN.Enabled = value;

                PUSHACQ_NUMUPDN.Enabled = value;
                PUSHSRATE_CB.Enabled = value;

                DI_NUMUPDN.Enabled = value;
                DISRATE_CB.Enabled = value;

                SCH_DGV.Enabled = value;
                SCHADD_BTN.Enabled = value;
                SCHDEL_BTN.Enabled = value;
                SCHMOD_BTN.Enabled = value;
                START_DTPICK.Enabled = value;
                SCHACQ_NUMUPDN.Enabled = value;
                SCHSRATE_CB.Enabled = value;

                SENSITIVITY_CH_1_NUMUPDN.Enabled = value;
                SENSITIVITY_CH_2_NUMUPDN.Enabled = value;
                SENSITIVITY_CH_3_NUMUPDN.Enabled = value;
                SENSITIVITY_CH_4_NUMUPDN.Enabled = value;
            }
        }
    }
}
