/*
 * Runs a background polling loop that serves SD-card requests flagged on the shared SD object: a
 * recursive local file walk, and a download or delete pass over checked tree nodes that runs on
 * the UI thread. Remote folder listings are fetched over apisock in batches and added as rows to
 * dtRSD, while g_LoadSDFileList reports progress. Each request flag is cleared before its work
 * starts, and the matching OK flag is raised when it ends, on failure paths too. A context-menu
 * reload drops one folder's rows and fetches them again on a new thread, and a timer polls card
 * detection while the module is connected.
 */
using System;
using System.Data;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using ARLIB;
using Excel = Microsoft.Office.Interop.Excel;

namespace CONFIGURATION
{   
    public partial class CFG_Form : Form
    {
        #region SD Card Information

        /// <summary>
        /// Loops while SDLOGWorkerRun is true, checking the request flags every 100 ms. Because
        /// each flag is cleared before its work runs, a request set from another thread triggers
        /// one pass, and setting it again during that pass queues exactly one more.
        /// </summary>
        private void SD_LOG_Worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            while (SDLOGWorkerRun)
            {
                if (SD.GetDriveFileInfoRun)
                {
                    SD.GetDriveFileInfoRun = false;
                    // SD.dt_dir is filled completely before GetDriveFileInfoOK is raised, so a
                    // waiter that reads the table after seeing the flag gets the whole walk.
                    GetDriveFileInfo_Recu(SD.dt_dir, 0, 1);
                    SD.GetDriveFileInfoOK = true;
                }

                if (SD.ConvertRun)
                {
                    SD.ConvertRun = false;

                    // The tree and the options belong to the UI thread, so the pass over them runs
                    // there.
                    Invoke((MethodInvoker)delegate
                    {
                        // Only top-level nodes are visited; a checked folder with children is
                        // deleted whole, and any other folder is passed to CheckNode.
                        foreach (TreeNode tn in SDInfo_TreeV.Nodes)
                        {
                            if (tn.Nodes.Count > 0)
                            {
                                if (tn.Checked && SD.Click_Delete)
                                {
                                    // A local delete needs no module connection and a drive other
                                    // than "Remote Drive"; a remote delete needs both the
                                    // connection and "Remote Drive". Any mismatched pair falls
                                    // through to CheckNode.
                                    if (!IsModuleConnOK && SD.str_Drive != "Remote Drive")
                                    {
                                        Directory.Delete(SD.str_Drive + tn.FullPath, true);
                                    }
                                    else if (IsModuleConnOK && SD.str_Drive == "Remote Drive")
                                    {
                                        RemoteDeleteFileByTreeNode(tn);
                                    }
                                    else
                                        CheckNode(tn);
                                }
                                else
                                    CheckNode(tn);
                            }
                            else if ((tn.Checked == true) && (tn.Nodes.Count == 0))
                            {
                                // A checked leaf at top level is a file shown directly under the
                                // root.
                                string FilePath = tn.FullPath;
                                if (IsModuleConnOK && SD.str_Drive == "Remote Drive")
                                {
                                    // The test is a substring match over the whole path, so a name
                                    // such as log.art also counts as .ar, and the .txt branch is
                                    // reached only when ".ar" appears nowhere.
                                    if (FilePath.IndexOf(".ar", StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        if (SD.Click_Download)
                                        {
                                            SetDownloadListFile(1, tn);
                                        }

                                        if (SD.Click_Delete)
                                        {
                                            RemoteDeleteFileByTreeNode(tn);
                                        }
                                    }
                                    else if (FilePath.IndexOf(".txt", StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        if (SD.Click_Download)
                                        {
                                            SetDownloadListFile(1, tn);
                                        }

                                        if (SD.Click_Delete)
                                        {
                                            RemoteDeleteFileByTreeNode(tn);
                                        }
                                    }
                                }
                                else if (FilePath.IndexOf(".ar", StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    // On a local drive only .ar files are acted on; other checked
                                    // leaves are skipped.
                                    string FileFullPath = SD.str_Drive + FilePath;

                                    if (SD.Click_Download)
                                    {
                                        // Conversion runs before the delete below, so with both
                                        // options set the file is read before it is removed.
                                        ConverAR2Docu(FileFullPath);
                                    }

                                    if (SD.Click_Delete)
                                    {
                                        File.Delete(FileFullPath);
                                    }
                                }
                            }
                        }
                    });

                    // Invoke blocks until the delegate has finished on the UI thread, so this flag
                    // is raised only after the whole pass, even when no node was checked.
                    SD.ConvertAR2DocuOK = true;
                }

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Right-clicking also selects the node, so the context menu acts on it; Reload is offered
        /// only on level-0 nodes.
        /// </summary>
        private void SDInfo_TreeV_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (e.Node.Level == 0)
                {
                    this.Reload_toolStripMenuItem.Visible = true;
                }
                else
                {
                    this.Reload_toolStripMenuItem.Visible = false;
                }
                SDInfo_TreeV.SelectedNode = e.Node;
            }
        }

        /// <summary>
        /// Sends command 0xD002 until the first reply byte is 3. A nonempty reply with another
        /// value waits one second and retries with no limit. Empty replies retry at once: starting
        /// from errcnt 0, five of them retry and the sixth resets the counter and returns false. A
        /// failed send clears ret, but a later reply of 3 still returns true.
        /// </summary>
        private bool FILELIST_GET_READY()
        {
            bool ret = true;
            int ret_size = 0;
            byte[] recvbuf = new byte[32];
            for (; ; )
            {
                if (!Cmd_send_recv(false, 0xD002, 0, null, 0, ref recvbuf, ref ret_size))
                    ret = false;

                if (ret_size > 0)
                {
                    if (recvbuf[0] == 3)
                        return true;
                    else
                        Thread.Sleep(1000);
                }
                else if (RDL.errcnt++ < 5)
                {
                    continue;
                }
                else
                {
                    RDL.errcnt = 0;
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes "id,alias"; the id is 1-based in the rows and passed as id-1 to the device calls.
        /// The LWIP handler is switched to 1 for the whole read.
        /// </summary>
        private void GetRemoteFileInfo_SingleFolder(object obj)
        {
            int findcount = 1;
            int retcount = 0, sumoffilecount = 0;
            string folder_alias = "";
            string getstring = (string)obj;
            int folder_id = 0;
            string[] getstring_array = getstring.Split(',');
            // An argument without a comma throws on index 1, and a non-numeric id throws in
            // Convert.
            folder_id = Convert.ToInt32(getstring_array[0]);
            folder_alias = getstring_array[1];

            if (!Switch_LWIP_HANDLER(1))
            {
                SD.GetDriveFileInfoOK = true;
                return;
            }

            int sd_folder_count = 0;
            // The folder count offsets each file's row ID so it comes after the folder IDs.
            if (ARLIB.ARCONN.AR_SdCard_GetFolderCount(apisock, ref sd_folder_count) < 0)
            {
                Switch_LWIP_HANDLER(0);
                SD.GetDriveFileInfoOK = true;
                return;
            }

            if (!GetRemoteFileNum_New(folder_id - 1, ref findcount))
            {
                Switch_LWIP_HANDLER(0);
                SD.GetDriveFileInfoOK = true;
                return;
            }

            // FILELIST_GET_READY returns false after repeated empty replies, which ends the read.
            if (!FILELIST_GET_READY())
            {
                Switch_LWIP_HANDLER(0);
                SD.GetDriveFileInfoOK = true;
                return;
            }

            // Each batch writes its names from index 0, so only the first getfilecount entries are
            // read.
            string[] filenameset = new string[findcount];
            uint[] filesizeset = new uint[findcount];

            retcount = findcount;
            sumoffilecount = 0;

            Thread.Sleep(1000);
            // A batch that returns zero files ends the read, as a failed one does.
            while (retcount > 0)
            {
                int getfilecount = 0;
                if (!GetRemoteFileName_New(sumoffilecount, ref filenameset, ref filesizeset, ref getfilecount) || getfilecount == 0)
                {
                    Switch_LWIP_HANDLER(0);
                    SD.GetDriveFileInfoOK = true;
                    return;
                }

                for (int i = 0; i < getfilecount; i++)
                {
                    // Example: with sd_folder_count 3 and a batch starting at sumoffilecount 10,
                    // the first file gets ID 10+1+3+0 = 14.
                    dtRSD.Rows.Add(new object[] { folder_id, sumoffilecount + 1 + sd_folder_count + i, filenameset[i], filesizeset[i].ToString() });
                }

                Thread.Sleep(50);
                // A batch larger than what remains drives retcount to zero or below and ends the
                // loop.
                retcount = retcount - getfilecount;
                sumoffilecount = sumoffilecount + getfilecount;
                // With alias LOG and 20 of 50 files read, this gives "LOG[20/50]".
                g_LoadSDFileList = string.Format("{2}[{0}/{1}]", sumoffilecount, findcount, folder_alias);
            }

            // The handler is switched back here and on every early return after it was switched to 1.
            Switch_LWIP_HANDLER(0);
            SD.GetDriveFileInfoOK = true;
        }

        /// <summary>
        /// Does the same read as the method above, calling the library directly, with no handler
        /// switch and no ready wait; any failure or second empty batch just stops the loop and
        /// still raises GetDriveFileInfoOK.
        /// </summary>
        private void GetRemoteFileInfo_SingleFolder_New(object obj)
        {
            int findcount = 1;
            int retcount = 0, sumoffilecount = 0;
            string folder_alias = "";
            string getstring = (string)obj;
            int folder_id = 0;
            string[] getstring_array = getstring.Split(',');
            folder_id = Convert.ToInt32(getstring_array[0]);
            folder_alias = getstring_array[1];
           
            int sd_folder_count = 0;
            if (ARLIB.ARCONN.AR_SdCard_GetFolderCount(apisock, ref sd_folder_count) < 0)
            {
                SD.GetDriveFileInfoOK = true;
                return;
            }

            if (ARLIB.ARCONN.AR_SdCard_GetFileCount(apisock, folder_id - 1, ref findcount) < 0)
            {
                SD.GetDriveFileInfoOK = true;
                return;
            }

            string[] filenameset = new string[findcount];
            uint[] filesizeset = new uint[findcount];

            retcount = findcount;
            sumoffilecount = 0;

            Thread.Sleep(1000);
            // The first call may only open the listing and return no names; a later empty batch
            // ends the loop.
            int emptybatches = 0;
            while (retcount > 0)
            {
                int getfilecount = 0;
                // The counter covers every batch, not just the first: one empty batch anywhere is
                // let through without changing retcount, and the second one in total stops the
                // read.
                if (ARLIB.ARCONN.AR_SdCard_GetFileNames(apisock, folder_id - 1, sumoffilecount, ref getfilecount, ref filenameset, ref filesizeset) < 0
                    || (getfilecount == 0 && emptybatches++ > 0))
                {
                    break;
                }

                for (int i = 0; i < getfilecount; i++)
                {
                    dtRSD.Rows.Add(new object[] { folder_id, sumoffilecount + 1 + sd_folder_count + i, filenameset[i], filesizeset[i].ToString() });
                }

                Thread.Sleep(50);
                retcount = retcount - getfilecount;
                sumoffilecount = sumoffilecount + getfilecount;
                g_LoadSDFileList = string.Format("{2}[{0}/{1}]", sumoffilecount, findcount, folder_alias);
            }

            SD.GetDriveFileInfoOK = true;
        }

        /// <summary>
        /// Finds the folder row whose name equals the selected node's text and keeps its ID and the
        /// part before '(' as the alias, for example LOG(12) gives LOG. With no match the ID stays
        /// 0 and the alias empty.
        /// </summary>
        private void Reload_toolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            string folder_alias = "";
            Int16 folder_id = 0;
            foreach (DataRow dr in dtRSD.Rows)
            {
                if (dr["My_NAME"].ToString() == SDInfo_TreeV.SelectedNode.Text)
                {
                    folder_id = Convert.ToInt16(dr["My_ID"]);
                    folder_alias = dr["My_NAME"].ToString().Split('(')[0];
                    break;
                }
            }
            // Select returns an array, so rows can be deleted while it is walked; only folders
            // that have children are cleared.
            if (SDInfo_TreeV.SelectedNode.Nodes.Count > 0)
            {
                foreach (DataRow dr in dtRSD.Select("P_ID = " + folder_id.ToString()))
                {
                    dr.Delete();
                }
            }


            // Clearing checks keeps a pending download or delete pass from acting on nodes that
            // are being rebuilt, the reloaded folder's files among them.
            foreach (TreeNode tn in SDInfo_TreeV.Nodes)
            {
                if (tn.Checked)
                {
                    tn.Checked = false;
                }
            }
            // The loop above touches top-level nodes only, so the selected folder's children are
            // unchecked here.
            foreach (TreeNode tn in SDInfo_TreeV.SelectedNode.Nodes)
            {
                tn.Checked = false;
            }


            // The fetch runs on its own thread so the UI stays responsive, and it adds rows to
            // dtRSD from that thread; the wait cursor is not reset in this handler.
            Thread thread1 = new Thread(new ParameterizedThreadStart(GetRemoteFileInfo_SingleFolder_New));
            thread1.Start(folder_id.ToString() + "," + folder_alias);
        }

        #endregion

        /// <summary>
        /// Card detection is polled only while the module connection is up.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (IsModuleConnOK)
                ARLIB.ARCONN.AR_SdCard_CardDetection(apisock);
        }

        /// <summary>
        /// Disposes the designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
