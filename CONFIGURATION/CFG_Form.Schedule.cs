/*
 * Keeps the schedule grid SCH_DGV and the SCHTime array in step, row i of the grid describing
 * SCHTime[i], and checks that start times stay at least Sch_Gap minutes apart, across midnight
 * too. Add and Modify validate the picker values with CheckSCHIntervalALL, write them into
 * SCHTime, redraw with Set_SCH_DGV(0), then call SCH_DGV_AscendingSort, which reorders the grid
 * and copies it back into SCHTime. Delete shifts SCHTime down with RefreshSCHTime before removing
 * the row. Each button handler locks the DAQ tab with SET_DAQ_tabPg_UI(0) and unlocks it with 1,
 * in its catch block as well.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

namespace CONFIGURATION
{
    public partial class CFG_Form
    {
        /// <summary>
        /// Start times are zero-padded "HH:mm" strings, so sorting column 0 as text gives time
        /// order, e.g. "09:05" before "14:30". The sort moves grid rows but not SCHTime, so each
        /// slot is rebuilt from its row; Convert.ToDateTime on a bare time gives that time on the
        /// current date.
        /// </summary>
        private void SCH_DGV_AscendingSort()
        {
            SCH_DGV.Sort(SCH_DGV.Columns[0], System.ComponentModel.ListSortDirection.Ascending);

            for (int i = 0; i < SCH_DGV.Rows.Count; i++)
            {
                SCHTime[i].str_StartTime = SCH_DGV.Rows[i].Cells[0].Value.ToString();
                SCHTime[i].StartTime = Convert.ToDateTime(SCHTime[i].str_StartTime);
                SCHTime[i].str_DAQRate = SCH_DGV.Rows[i].Cells[1].Value.ToString();
                SCHTime[i].DAQTime = Convert.ToUInt16(SCH_DGV.Rows[i].Cells[2].Value.ToString());

                // The rate index is found again by matching the row's rate text against the combo
                // items; if none matches, the slot keeps the index it already held.
                for (int j = 0; j < SCHSRATE_CB.Items.Count; j ++)
                {
                    if (SCHTime[i].str_DAQRate == SCHSRATE_CB.Items[j].ToString())
                    {
                        SCHTime[i].DAQRateIdx = (byte)j;
                        break;
                    }
                }
            }

            // Redraws so the stripes and 1-based row numbers follow the new order.
            Set_SCH_DGV(0);
        }

        /// <summary>
        /// Shifts every entry after index down one slot, overwriting index. It reads the grid's row
        /// count, so it must run before the row is removed; e.g. with 4 rows and index 1 it copies
        /// 2 to 1 and 3 to 2, leaving slot 3 as it was, beyond the new count of 3.
        /// </summary>
        private void RefreshSCHTime(int index)
        {
            for (int i = index; i < SCH_DGV.Rows.Count - 1 ; i++)
            {
                SCHTime[i].StartTime = SCHTime[i + 1].StartTime;
                SCHTime[i].DAQRateIdx = SCHTime[i + 1].DAQRateIdx;
                SCHTime[i].str_StartTime = SCHTime[i + 1].str_StartTime;
                SCHTime[i].str_DAQRate = SCHTime[i + 1].str_DAQRate;
                SCHTime[i].DAQTime = SCHTime[i + 1].DAQTime;
            }
        }

        /// <summary>
        /// Mode 0 rewrites the rows already in the grid from SCHTime; mode 1 first adds
        /// CountSchedule rows and fills them; any other mode only refreshes.
        /// </summary>
        private void Set_SCH_DGV(int mode)
        {
            int i = 0;
            int rowCount = 0;

            if (mode == 0)
            {
                rowCount = SCH_DGV.Rows.Count;
            }
            else if (mode == 1)
            {
                rowCount = CountSchedule;

                if (rowCount > 0)
                {
                    SCH_DGV.Rows.Add(rowCount);
                }
            }

            for (i = 0; i < rowCount; i++)
            {
                int colidx = 0;

                // Every second row is shaded: i = 1 gives (2 % 2) == 0, so the second row is
                // WhiteSmoke and the first keeps the default colour.
                if (((i + 1) % 2) == 0)
                {
                    SCH_DGV.Rows[i].DefaultCellStyle.BackColor = Color.WhiteSmoke;
                }
                else
                {
                    SCH_DGV.Rows[i].DefaultCellStyle.BackColor = Color.Empty;
                }

                SCH_DGV.Rows[i].Cells[colidx++].Value = SCHTime[i].str_StartTime;
                SCH_DGV.Rows[i].Cells[colidx++].Value = SCHTime[i].str_DAQRate;
                SCH_DGV.Rows[i].Cells[colidx++].Value = SCHTime[i].DAQTime.ToString();
                SCH_DGV.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }

            SCH_DGV.Refresh();
        }

        /// <summary>
        /// Returns true when strcomparett, an "HH:mm" time, keeps at least Sch_Gap minutes to its
        /// neighbours. It relies on SCHTime[0 .. count-1] being sorted ascending. Mode 0 checks a
        /// new entry; mode 1 checks a new time for row SelectIdx, whose old time is still in the
        /// list, so neighbour lookups step over that row.
        /// </summary>
        private bool CheckSCHIntervalALL(int SelectIdx, string strcomparett, ushort daqtime, int mode)
        {
            bool ret = true;
            int i = 0;
            int MaxCount = SCH_DGV.Rows.Count - 1;

            SchduleTime SCHCurr = new SchduleTime();
            SCHCurr.StartTime = Convert.ToDateTime(strcomparett);
            SCHCurr.str_StartTime = strcomparett;

            // An exact clash with any other row fails at once; matching the row being edited is
            // allowed.
            for (i = 0; i < SCH_DGV.Rows.Count; i++)
            {
                if (DateTime.Compare(SCHTime[i].StartTime, SCHCurr.StartTime) == 0)
                {
                    if (i != SelectIdx)
                    {
                        return false;
                    }
                }
            }

            //empty
            if (SCH_DGV.Rows.Count == 0)
            {
                return true;
            }
            else if (SCH_DGV.Rows.Count == 1)
            {
                // One entry: when modifying it is the edited row itself, so nothing can clash;
                // when adding, only the direct difference is checked, not the gap across midnight.
                if (mode == 1) //from Modify
                {
                    return true;
                }
                else
                {
                    // The later time is passed first, since CheckSCHInterval subtracts its second
                    // argument from its first.
                    if (DateTime.Compare(SCHTime[0].StartTime, SCHCurr.StartTime) > 0)
                    {
                        ret = CheckSCHInterval(SCHTime[0], SCHCurr);
                    }
                    else
                    {
                        ret = CheckSCHInterval(SCHCurr, SCHTime[0]);
                    }

                    return ret;
                }
            }

            // From here there are at least two entries; the new time falls before the first, after
            // the last, or between two entries.
            if (mode == 0) //from Add
            {
                if (DateTime.Compare(SCHTime[0].StartTime, SCHCurr.StartTime) > 0)
                {
                    // The last entry is the one before it across midnight.
                    ret = CheckSCHInterval(SCHTime[0], SCHCurr)
                        && (SCHCurr.StartTime.AddDays(1) - SCHTime[MaxCount].StartTime).TotalMinutes >= Sch_Gap;
                }
                else if (DateTime.Compare(SCHCurr.StartTime, SCHTime[MaxCount].StartTime) > 0)
                {
                    // After the last entry: the gap to the last must be enough, and so must the
                    // gap across midnight to the first.
                    if (CheckSCHInterval(SCHCurr, SCHTime[MaxCount]) == false)
                    {
                        ret = false;
                    }
                    else
                    {
                        // The wrap gap is (first entry - midnight) + (next midnight - new time);
                        // the second part is only worked out when the first is already under
                        // Sch_Gap. With Sch_Gap at 10, a first entry at 00:04 and a new time of
                        // 23:58 give 4 + 2 = 6 minutes, so the check fails.
                        DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                        TimeSpan d1 = new TimeSpan(SCHTime[0].StartTime.Ticks - dt.Ticks);

                        if (d1.TotalMinutes < Sch_Gap)
                        {
                            TimeSpan second1 = new TimeSpan(0, 0, 1);
                            DateTime dt2 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                            TimeSpan d2 = new TimeSpan(dt2.Ticks - SCHCurr.StartTime.Ticks);
                            d2 += second1;


                            if (d1.TotalMinutes + d2.TotalMinutes < Sch_Gap)
                            {
                                ret = false;
                            }
                        }

                    }
                }
                else
                {
                    // Between entries: i stops at the first entry later than the new time, so the
                    // neighbours are i and i - 1.
                    for (i = 0; i < SCH_DGV.Rows.Count; i++)
                    {
                        if (DateTime.Compare(SCHTime[i].StartTime, SCHCurr.StartTime) > 0)
                        {
                            break;
                        }
                    }

                    if (CheckSCHInterval(SCHTime[i], SCHCurr) == false ||
                        CheckSCHInterval(SCHCurr, SCHTime[i - 1]) == false)
                    {
                        ret = false;
                    }
                }   
            }
            else if (mode == 1) //from Modify
            {
                // Modify with two rows: only the other row is compared, on whichever side of it
                // the new time falls.
                if (SCH_DGV.Rows.Count == 2)
                {
                    if (SelectIdx == 0)
                    {
                        if (DateTime.Compare(SCHTime[1].StartTime, SCHCurr.StartTime) > 0)
                        {
                            ret = CheckSCHInterval(SCHTime[1], SCHCurr);
                        }
                        else
                        {
                            ret = CheckSCHInterval(SCHCurr, SCHTime[1]);
                        }
                    }
                    else if (SelectIdx == 1)
                    {
                        if (DateTime.Compare(SCHTime[0].StartTime, SCHCurr.StartTime) > 0)
                        {
                            ret = CheckSCHInterval(SCHTime[0], SCHCurr);
                        }
                        else
                        {
                            ret = CheckSCHInterval(SCHCurr, SCHTime[0]);
                        }
                    }
                }
                else if (DateTime.Compare(SCHTime[0].StartTime, SCHCurr.StartTime) > 0)
                {
                    // Before the first entry: only the gap to the first row other than the edited
                    // one is checked.
                    ret = CheckSCHInterval(SCHTime[SelectIdx == 0 ? 1 : 0], SCHCurr);
                }
                else if (DateTime.Compare(SCHCurr.StartTime, SCHTime[MaxCount].StartTime) > 0)
                {
                    // The last entry is the neighbour, unless it is the row being edited; the first
                    // remaining entry is the next one across midnight.
                    ret = CheckSCHInterval(SCHCurr, SCHTime[SelectIdx == MaxCount ? MaxCount - 1 : MaxCount])
                        && (SCHTime[SelectIdx == 0 ? 1 : 0].StartTime.AddDays(1) - SCHCurr.StartTime).TotalMinutes >= Sch_Gap;
                }
                else
                {
                    // i stops at the first later row that is not the edited one, or at the count
                    // if there is none.
                    for (i = 0; i < SCH_DGV.Rows.Count; i++)
                    {
                        if ( (i != SelectIdx) && (DateTime.Compare(SCHTime[i].StartTime, SCHCurr.StartTime) > 0))
                        {
                            break;
                        }
                    }

                    // When the row just before i is the edited one, the real previous neighbour is
                    // i - 2.
                    if (((i - 1) == SelectIdx) && (i != SCH_DGV.Rows.Count))
                    {
                        if (CheckSCHInterval(SCHTime[i], SCHCurr) == false ||
                            CheckSCHInterval(SCHCurr, SCHTime[i - 2]) == false)
                        {
                            ret = false;
                        }
                    }
                    else if(i == SCH_DGV.Rows.Count)
                    {
                        // No later row other than the edited last one: the previous neighbour is i
                        // - 2 and, as for an add after the last, the gap across midnight to the
                        // first entry is checked.
                        if (CheckSCHInterval(SCHCurr, SCHTime[i - 2]) == false)
                        {
                            ret = false;
                        }
                        else
                        {
                            DateTime dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                            TimeSpan d1 = new TimeSpan(SCHTime[0].StartTime.Ticks - dt.Ticks);

                            if (d1.TotalMinutes < Sch_Gap)
                            {
                                TimeSpan second1 = new TimeSpan(0, 0, 1);
                                DateTime dt2 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                                TimeSpan d2 = new TimeSpan(dt2.Ticks - SCHCurr.StartTime.Ticks);
                                d2 += second1;


                                if (d1.TotalMinutes + d2.TotalMinutes < Sch_Gap)
                                {
                                    ret = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the edited row is not adjacent, so i and i - 1 are the
                        // neighbours.
                        if (CheckSCHInterval(SCHTime[i], SCHCurr) == false || 
                            CheckSCHInterval(SCHCurr, SCHTime[i - 1]) == false)
                        {
                            ret = false;
                        }
                    }
                }

            }
            
           

            return ret;
        }

        /// <summary>
        /// True when SCH1 starts at least Sch_Gap minutes after SCH2; a negative difference fails.
        /// E.g. 09:00 against 08:55 gives 5 minutes.
        /// </summary>
        private bool CheckSCHInterval(SchduleTime SCH1, SchduleTime SCH2)
        {
            bool ret = true;
            TimeSpan difft = new TimeSpan(SCH1.StartTime.Ticks - SCH2.StartTime.Ticks);

            if (difft.TotalMinutes < Sch_Gap)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Adds the picker's time, acquisition length and rate as a new entry when fewer than
        /// MaxSchedule exist and the gap check passes.
        /// </summary>
        private void SCHADD_BTN_Click(object sender, EventArgs e)
        {
            try
            {
                if (SCH_DGV.Rows.Count < MaxSchedule)
                {
                    SET_DAQ_tabPg_UI(0);

                    for (int i = 0; i < SCH_DGV.Rows.Count; i++)
                    {
                        SCH_DGV.Rows[i].Visible = false;
                    }

                    // Add mode passes 0 for SelectIdx, so a time equal to the first row's is left
                    // to the gap checks, where a zero difference fails whenever Sch_Gap is
                    // positive.
                    if (CheckSCHIntervalALL(0, START_DTPICK.Value.ToString("HH:mm"), (ushort)SCHACQ_NUMUPDN.Value, 0))
                    {
                        for (int i = 0; i < SCH_DGV.Rows.Count; i++)
                        {
                            SCH_DGV.Rows[i].Visible = true;
                        }

                        string strStartTime = START_DTPICK.Value.ToString("HH:mm");
                        ushort daqTime = (ushort)SCHACQ_NUMUPDN.Value;
                        byte daqRateIdx = (byte)SCHSRATE_CB.SelectedIndex;
                        string strdaqRate = SCHSRATE_CB.Text;

                        // Rows.Add returns the new row's index, equal to the old count, so the
                        // entry goes into the first unused SCHTime slot.
                        int setidx = SCH_DGV.Rows.Add();

                        SCHTime[setidx].str_StartTime = strStartTime;
                        SCHTime[setidx].StartTime = Convert.ToDateTime(SCHTime[setidx].str_StartTime);
                        SCHTime[setidx].DAQTime = daqTime;
                        SCHTime[setidx].DAQRateIdx = daqRateIdx;
                        SCHTime[setidx].str_DAQRate = strdaqRate;

                        // The new row's cells must be filled before sorting, because the sort's
                        // copy-back reads every cell's Value.
                        Set_SCH_DGV(0);
                        SCH_DGV_AscendingSort();

                        // The sort may move the entry, so its row is found again by its time.
                        SCH_DGV.CurrentCell = SCH_DGV[0, Array.FindIndex(SCHTime, 0, SCH_DGV.Rows.Count, t => t.str_StartTime == strStartTime)];
                    }
                    else
                    {    
                        MessageBox.Show("It have to be larger than 10 minutes between Schedules !!",
                            DAQ_tabPg.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    for (int i = 0; i < SCH_DGV.Rows.Count; i++)
                    {
                        SCH_DGV.Rows[i].Visible = true;
                    }

                    SET_DAQ_tabPg_UI(1); 
                }
                else
                {
                    MessageBox.Show("Max. " + MaxSchedule + " Schedules !!",
                    tabControl1.SelectedTab.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning); 
                }
            }
            catch (System.Exception)
            {
                // Any exception still unlocks the tab controls.
                SET_DAQ_tabPg_UI(1);
            }
        }

        /// <summary>
        /// Overwrites the current row's entry with the picker values, then redraws and sorts; the
        /// check runs in mode 1 so the row's own old time does not count as a clash.
        /// </summary>
        private void SCHMOD_BTN_Click(object sender, EventArgs e)
        {
            try
            {
                if (SCH_DGV.Rows.Count > 0)
                {
                    SET_DAQ_tabPg_UI(0);

                    int idx = 0;
                    if (SCH_DGV.Rows.Count > 0)
                    {
                        idx = SCH_DGV.CurrentRow.Index;
                    }

                    if (CheckSCHIntervalALL(idx, START_DTPICK.Value.ToString("HH:mm"), (byte)SCHACQ_NUMUPDN.Value,1))
                    {
                    string strStartTime = START_DTPICK.Value.ToString("HH:mm");
                    byte daqTime = (byte)SCHACQ_NUMUPDN.Value;
                    byte daqRateIdx = (byte)SCHSRATE_CB.SelectedIndex;
                    string strdaqRate = SCHSRATE_CB.Text;

                    int setidx = 0;
                    setidx = SCH_DGV.CurrentRow.Index;

                    SCHTime[setidx].str_StartTime = strStartTime;
                    SCHTime[setidx].StartTime = Convert.ToDateTime(SCHTime[setidx].str_StartTime);
                    SCHTime[setidx].DAQTime = daqTime;
                    SCHTime[setidx].DAQRateIdx = daqRateIdx;
                    SCHTime[setidx].str_DAQRate = strdaqRate;

                    Set_SCH_DGV(0);
                    SCH_DGV_AscendingSort();

                    SCH_DGV.CurrentCell = SCH_DGV[0, Array.FindIndex(SCHTime, 0, SCH_DGV.Rows.Count, t => t.str_StartTime == strStartTime)];
                    }
                    else
                    {
                        MessageBox.Show("It have to be larger than 10 minutes between Schedules !!",
                            DAQ_tabPg.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    for (int i = 0; i < SCH_DGV.Rows.Count; i++)
                    {
                        SCH_DGV.Rows[i].Visible = true;
                    }

                    SET_DAQ_tabPg_UI(1);
                }
            }
            catch (System.Exception)
            {
                SET_DAQ_tabPg_UI(1);
            }
        }

        /// <summary>
        /// Removes the current row and its entry, then redraws so the numbers and stripes close the
        /// gap.
        /// </summary>
        private void SCHDEL_BTN_Click(object sender, EventArgs e)
        {
            try
            {
                if (SCH_DGV.Rows.Count > 0)
                {
                    SET_DAQ_tabPg_UI(0);

                    int idx = 0;
                    idx = SCH_DGV.CurrentRow.Index;
                    // Must come before Remove: RefreshSCHTime bounds its loop by the current row
                    // count.
                    RefreshSCHTime(idx);

                    SCH_DGV.Rows.Remove(SCH_DGV.CurrentRow);
                    Set_SCH_DGV(0);

                    SET_DAQ_tabPg_UI(1); 
                }
            }
            catch (System.Exception)
            {
                 SET_DAQ_tabPg_UI(1);
            }
        }


        /// <summary>
        /// Accepts digits and control keys such as Backspace; any other character, including '-'
        /// and '.', is swallowed.
        /// </summary>
        private void PUSHACQ_NUMUPDN_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((Char.IsDigit(e.KeyChar)) || Char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        // One tooltip serves both acquisition fields, so focusing them creates no new one.
        private readonly ToolTip AcqToolTip = new ToolTip();

        /// <summary>
        /// Shows the limit for 3000 ms over the focused box: "Max. 120 Seconds" when ChCnt is 3 or
        /// more, "Max. 60 Seconds" when it is 2 or less.
        /// </summary>
        private void PUSHACQ_NUMUPDN_Enter(object sender, EventArgs e)
        {
            string strMsg = "";
            if (ChCnt >= 3)
            {
                strMsg = "Max. 120 Seconds";
            }
            else if (ChCnt <= 2)
            {
                strMsg = "Max. 60 Seconds";
            }
            NumericUpDown nud = ((NumericUpDown)(sender));
            int toolTipToDisplayTime = 3000;
            AcqToolTip.Show(strMsg, nud, toolTipToDisplayTime);
        }

        /// <summary>
        /// Same digit-only filter as the push acquisition field.
        /// </summary>
        private void SCHACQ_NUMUPDN_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((Char.IsDigit(e.KeyChar)) || Char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void SCHACQ_NUMUPDN_Enter(object sender, EventArgs e)
        {
            string strMsg = "";
            if (ChCnt >= 3)
            {
                strMsg = "Max. 120 Seconds";
            }
            else if (ChCnt <= 2)
            {
                strMsg = "Max. 60 Seconds";
            }
            NumericUpDown nud = ((NumericUpDown)(sender));
            int toolTipToDisplayTime = 3000;
            AcqToolTip.Show(strMsg, nud, toolTipToDisplayTime);
        }

        /// <summary>
        /// Loads the selected entry into the rate, time and length editors so Modify starts from
        /// it. CurrentRow is null when the grid is empty; exceptions, such as a value outside an
        /// editor's range, are ignored and can leave the editors partly set.
        /// </summary>
        private void SCH_DGV_CurrentCellChanged(object sender, EventArgs e)
        {
            int idx = 0;
            try
            {
                if (SCH_DGV.CurrentRow == null)
                    return;

                idx = SCH_DGV.CurrentRow.Index;

                SCHSRATE_CB.SelectedIndex = SCHTime[idx].DAQRateIdx;
                START_DTPICK.Value = Convert.ToDateTime(SCHTime[idx].str_StartTime);
                SCHACQ_NUMUPDN.Value = SCHTime[idx].DAQTime;
            }
            catch (System.Exception)
            {
            }
        }
    }
}
