using System;
using System.Windows.Forms;

namespace CONFIGURATION
{
    static class Program
    {
        // The Search Tool starts this program with the logger's address as the only argument.
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length > 0)
                Application.Run(new CFG_Form(args));
            else
                Application.Run(new CFG_Form());
        }
    }
}
