/*
 * Moves trigger-mode settings between this form's controls and the device over apisock, using one
 * ARCONN.TriggerModeParameter to carry them in both directions. Loading makes a single
 * AR_TriggerMode_GetParameters call, then maps device codes to combo indexes and fills the numeric
 * boxes and the shared SCHTime array. Sending reverses that mapping and pushes five groups in a
 * fixed order: mode, push button, digital input, sensitivity, schedule. ChCnt limits which
 * sensitivity channels are touched, and CountSchedule is rewritten in both directions. The two
 * button handlers lock the tab control, ask the user to confirm, run the transfer, report the
 * result and unlock again.
 */
using System;
using System.Windows.Forms;
using ARLIB;

namespace CONFIGURATION
{
    public partial class CFG_Form
    {
        /// <summary>
        /// Returns false only when the read call gives a negative result, and in that case no
        /// control has been changed. Once the read succeeds the result is always true, whatever the
        /// mapping steps find.
        /// </summary>
        private bool Load_Dev_Settings_New()
        {

            bool ret = true;
            ARLIB.ARCONN.TriggerModeParameter param = new ARLIB.ARCONN.TriggerModeParameter(0);
            // param is passed by ref, so the library fills this same instance that the mapping
            // below reads.
            if (ARLIB.ARCONN.AR_TriggerMode_GetParameters(apisock, ref param) < 0)
            {
                return false;
            }

            // Device mode codes map to combo positions: 0 to the last item, 1 to 0, 5 to 1, 2 to
            // 2, 21 to 3. An unknown code leaves the selection unchanged.
            if (param.CurrentMode == 0)//START
            {
                TriggerMode_CB.SelectedIndex = TriggerMode_CB.Items.Count - 1;
            }
            else if (param.CurrentMode == 1)//PUSHBTN
            {
                TriggerMode_CB.SelectedIndex = 0;
            }
            else if (param.CurrentMode == 5) //SENSITIVITY BACKGROUND
            {
                TriggerMode_CB.SelectedIndex = 1;
            }
            else if (param.CurrentMode == 2)//SCH
            {
                TriggerMode_CB.SelectedIndex = 2;
            }
            else if (param.CurrentMode == 21)//SCH && ACC
            {
                TriggerMode_CB.SelectedIndex = 3;
            }

            // NumericUpDown.Value throws ArgumentOutOfRangeException when the number is outside
            // the box's Minimum and Maximum, which would stop the load part way with earlier
            // controls already set.
            PUSHACQ_NUMUPDN.Value = param.PushBtn_SamplingPeriod;

            // A rate of 125 or 200 both map to the first item; any other unlisted rate leaves the
            // selection unchanged.
            if (param.PushBtn_SamplingRate == 125 || param.PushBtn_SamplingRate == 200)
            {
                PUSHSRATE_CB.SelectedIndex = 0;
            }
            else if (param.PushBtn_SamplingRate == 100)
            {
                PUSHSRATE_CB.SelectedIndex = 1;
            }
            else if (param.PushBtn_SamplingRate == 50)
            {
                PUSHSRATE_CB.SelectedIndex = 2;
            }
            else if (param.PushBtn_SamplingRate == 20)
            {
                PUSHSRATE_CB.SelectedIndex = 3;
            }
            else if (param.PushBtn_SamplingRate == 10)
            {
                PUSHSRATE_CB.SelectedIndex = 4;
            }
            else if (param.PushBtn_SamplingRate == 5)
            {
                PUSHSRATE_CB.SelectedIndex = 5;
            }


            // The digital input rate uses the same rate-to-index table as the push button,
            // including 125 and 200 both going to item 0.
            DI_NUMUPDN.Value = param.DI_SamplingPeriod;
            if (param.DI_SamplingRate == 125 || param.DI_SamplingRate == 200)
            {
                DISRATE_CB.SelectedIndex = 0;
            }
            else if (param.DI_SamplingRate == 100)
            {
                DISRATE_CB.SelectedIndex = 1;
            }
            else if (param.DI_SamplingRate == 50)
            {
                DISRATE_CB.SelectedIndex = 2;
            }
            else if (param.DI_SamplingRate == 20)
            {
                DISRATE_CB.SelectedIndex = 3;
            }
            else if (param.DI_SamplingRate == 10)
            {
                DISRATE_CB.SelectedIndex = 4;
            }
            else if (param.DI_SamplingRate == 5)
            {
                DISRATE_CB.SelectedIndex = 5;
            }

            // Only as many sensitivity boxes as ChCnt channels are filled.
            if (ChCnt >= 1)
            {
                // Channel n reads Sensitivity_ch[n-1]; with a ChCnt of 2, boxes 3 and 4 keep what
                // they showed before.
                SENSITIVITY_CH_1_NUMUPDN.Value = param.Sensitivity_ch[0];
            }
            if (ChCnt >= 2)
            {
                SENSITIVITY_CH_2_NUMUPDN.Value = param.Sensitivity_ch[1];
            }
            if (ChCnt >= 3)
            {
                SENSITIVITY_CH_3_NUMUPDN.Value = param.Sensitivity_ch[2];
            }
            if (ChCnt >= 4)
            {
                SENSITIVITY_CH_4_NUMUPDN.Value = param.Sensitivity_ch[3];
            }


            // CountSchedule comes straight from the device and drives the loop, so it must not
            // exceed the lengths of SCHTime and the param schedule arrays.
            CountSchedule = param.Schedule_Count;

            for (int i = 0; i < CountSchedule; i ++)
            {
                // Schedule times are packed as hour*100 plus the minutes. Example: 1435
                // becomes 14:35.
                int hour = param.Schedule_Timehhss[i] / 100;
                int minute = param.Schedule_Timehhss[i] - (hour * 100);
                    

                // D2 pads to two digits, so 905 becomes "09:05". Convert.ToDateTime then parses
                // that as a time on the current date, and a minute part of 60 or more makes it
                // throw FormatException.
                SCHTime[i].str_StartTime = string.Format("{0:D2}:{1:D2}", hour, minute);
                SCHTime[i].StartTime = Convert.ToDateTime(SCHTime[i].str_StartTime);
                SCHTime[i].DAQTime = param.Schedule_SamplingPeriod[i];

                // An unlisted rate leaves DAQRateIdx at whatever SCHTime[i] held before, and that
                // index still picks the display text below.
                if (param.Schedule_SamplingRate[i] == 125 || param.Schedule_SamplingRate[i] == 200)
                {
                    SCHTime[i].DAQRateIdx = 0;
                }
                else if (param.Schedule_SamplingRate[i] == 100)
                {
                    SCHTime[i].DAQRateIdx = 1;
                }
                else if (param.Schedule_SamplingRate[i] == 50)
                {
                    SCHTime[i].DAQRateIdx = 2;
                }
                else if (param.Schedule_SamplingRate[i] == 20)
                {
                    SCHTime[i].DAQRateIdx = 3;
                }
                else if (param.Schedule_SamplingRate[i] == 10)
                {
                    SCHTime[i].DAQRateIdx = 4;
                }
                else if (param.Schedule_SamplingRate[i] == 5)
                {
                    SCHTime[i].DAQRateIdx = 5;
                }

                // Display text comes from the combo so uploads round-trip through the same item
                // list.
                SCHTime[i].str_DAQRate = SCHSRATE_CB.Items[SCHTime[i].DAQRateIdx].ToString();
            }


            return ret;
        }


        /// <summary>
        /// Builds the outgoing param from the controls and SCHTime. Returns false at the first Set
        /// call with a negative result, and true only when all five calls succeed.
        /// </summary>
        private bool Send_Dev_Settings_New()
        {

            bool ret = true;
            ARLIB.ARCONN.TriggerModeParameter param = new ARLIB.ARCONN.TriggerModeParameter(0);
            // Each parameter group is sent in its own call, stopping at the first failure, so
            // earlier groups may already be on the device.
            if (TriggerMode_CB.SelectedIndex == TriggerMode_CB.Items.Count - 1)
            {
                // The last-item test runs first, so it wins over the fixed indexes: with exactly
                // four items, index 3 sends mode 0, not 21. With no selection (-1) no branch
                // matches and CurrentMode keeps its constructed value.
                param.CurrentMode = 0;
            }
            else if (TriggerMode_CB.SelectedIndex == 0)//PUSHBTN
            {
                param.CurrentMode = 1;
            }
            else if (TriggerMode_CB.SelectedIndex == 1) //SENSITIVITY BACKGROUND
            {
                param.CurrentMode = 5;
            }
            else if (TriggerMode_CB.SelectedIndex == 2)//SCH
            {
                param.CurrentMode = 2;
            }
            else if (TriggerMode_CB.SelectedIndex == 3)//SCH && ACC
            {
                param.CurrentMode = 21;
            }
            if (ARLIB.ARCONN.AR_TriggerMode_SetParameterCurrentMode(apisock, param) < 0)
            {
                return false;
            }

            // The explicit decimal-to-ushort cast drops any fraction and throws OverflowException
            // for values above 65535.
            param.PushBtn_SamplingPeriod = (ushort)PUSHACQ_NUMUPDN.Value;
            // The combo item text is parsed as the rate itself, so the items must be plain
            // numbers.
            param.PushBtn_SamplingRate = Convert.ToUInt16(PUSHSRATE_CB.Items[PUSHSRATE_CB.SelectedIndex]);
            if (ARLIB.ARCONN.AR_TriggerMode_SetParameterPushBtn(apisock, param) < 0)
            {
                return false;
            }

            param.DI_SamplingPeriod = (ushort)DI_NUMUPDN.Value;
            // As with the push button rate, the selected item's text is parsed as the rate. With
            // no selection, Items[-1] throws ArgumentOutOfRangeException before anything in this
            // group is sent.
            param.DI_SamplingRate = Convert.ToUInt16(DISRATE_CB.Items[DISRATE_CB.SelectedIndex]);
            if (ARLIB.ARCONN.AR_TriggerMode_SetParameterDI(apisock, param) < 0)
            {
                return false;
            }

            // Channels above ChCnt are not written, so they go out with whatever value the param
            // constructor gave them.
            if (ChCnt >= 1)
            {
                param.Sensitivity_ch[0] = (ushort)SENSITIVITY_CH_1_NUMUPDN.Value;
            }
            if (ChCnt >= 2)
            {
                param.Sensitivity_ch[1] = (ushort)SENSITIVITY_CH_2_NUMUPDN.Value;
            }
            if (ChCnt >= 3)
            {
                param.Sensitivity_ch[2] = (ushort)SENSITIVITY_CH_3_NUMUPDN.Value;
            }
            if (ChCnt >= 4)
            {
                param.Sensitivity_ch[3] = (ushort)SENSITIVITY_CH_4_NUMUPDN.Value;
            }
            if (ARLIB.ARCONN.AR_TriggerMode_SetParameterSensitivity(apisock, param) < 0)
            {
                return false;
            }

            // The entries are taken from the grid's row count, assuming SCHTime is sorted the same
            // way.
            CountSchedule = SCH_DGV.Rows.Count;
            // With no rows the loop is skipped, but the schedule call below still runs, carrying a
            // count of 0.
            param.Schedule_Count = CountSchedule;
            if (CountSchedule > 0)
            {
                for (int i = 0; i < CountSchedule; i++)
                {
                    param.Schedule_SamplingPeriod[i] = SCHTime[i].DAQTime;
                    // The rate is re-read from the combo through the stored index, so a device
                    // rate of 200 that loaded as index 0 goes back as whatever number item 0
                    // shows.
                    param.Schedule_SamplingRate[i] = Convert.ToUInt16(SCHSRATE_CB.Items[SCHTime[i].DAQRateIdx]);

                    // Relies on the "HH:mm" format: characters 0 to 1 are hours and 3 to 4 are
                    // minutes.
                    int hour = Convert.ToInt32(SCHTime[i].str_StartTime.Substring(0,2));
                    int minute = Convert.ToInt32(SCHTime[i].str_StartTime.Substring(3, 2));
                    
                    // Packs the time back to hour*100 plus minutes, the inverse of the load step:
                    // "07:30" gives 7*100+30 = 730.
                    param.Schedule_Timehhss[i] = (ushort)((hour * 100) + minute);
                }
            }
            
            if (ARLIB.ARCONN.AR_TriggerMode_SetParameterSchedule(apisock, param) < 0)
            {
                return false;
            }


            return ret;
        }
    

        /// <summary>
        /// Every exit path ends with SET_DAQ_tabPg_UI(1) and re-enabling tabControl1, undoing the
        /// two lines below. A new early return must do the same, or the tab stays locked.
        /// </summary>
        private void SDEV_BTN_Click(object sender, EventArgs e)
        {
            tabControl1.Enabled = false;
            SET_DAQ_tabPg_UI(0);

            // Schedule mode with no entries is refused before anything is sent.
            if (TriggerMode_CB.SelectedIndex == 2)//SCH
            {
                if (SCH_DGV.Rows.Count == 0)
                {
                    MessageBox.Show("DO NOT find any schedule", "Erroe", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SET_DAQ_tabPg_UI(1);
                    tabControl1.Enabled = true;
                    return;
                }
            }

            if (MessageBox.Show("DAQ Settings will be download to device" + "\r\n\r\n" + "Do you really want to continues ?",
                "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                SET_DAQ_tabPg_UI(1);
                tabControl1.Enabled = true;
                return;
            }

            // The transfer runs on the UI thread, so the form does not respond until all five
            // calls have returned.
            if (Send_Dev_Settings_New())
            {
                MessageBox.Show("Download settings to Device - OK. ", tabControl1.SelectedTab.Text, 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Download settings to Device - Failed !!", tabControl1.SelectedTab.Text, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            SET_DAQ_tabPg_UI(1);
            tabControl1.Enabled = true;
        }

        /// <summary>
        /// Mirrors SDEV_BTN_Click for the read direction, with the same lock, confirm and unlock
        /// steps around Load_Dev_Settings_New.
        /// </summary>
        private void LDEV_BTN_Click(object sender, EventArgs e)
        {
            tabControl1.Enabled = false;
            SET_DAQ_tabPg_UI(0);

            if (MessageBox.Show("It will be upload DAQ settings from device" + "\r\n\r\n" + "Do you really want to continues ?",
                "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                SET_DAQ_tabPg_UI(1);
                tabControl1.Enabled = true;
                return;
            }

            if (Load_Dev_Settings_New())
            {

                // The grid is only rebuilt after a successful load; on failure the old rows stay.
                SCH_DGV.Rows.Clear();
                Set_SCH_DGV(1);
                MessageBox.Show("Upload settings from Device - OK. ", tabControl1.SelectedTab.Text, 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("Upload settings from Device - Failed !!", tabControl1.SelectedTab.Text, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            SET_DAQ_tabPg_UI(1);
            tabControl1.Enabled = true;
        }
    }
}
