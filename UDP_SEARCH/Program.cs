/*
 * Runs Usearch_Form as the main window in a Windows Forms message loop on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace UDP_SEARCH
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Usearch_Form());
        }
    }
}
