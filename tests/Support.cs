using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The logger stand-in listens on fixed ports, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives a form as a user would, through its own private handlers and fields, and answers the
    /// modal boxes it opens: message boxes get the next queued answer (Yes/OK when none is queued)
    /// and their texts are kept; file dialogs are accepted with the file name set beforehand; the
    /// folder browser is accepted with its preset folder; OnDialog handles any other modal form.
    /// </summary>
    public class Driver : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        // Called for any other modal form, such as the Search Tool's network settings dialog.
        public Action<Form> OnDialog;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        /// <summary>The program's folder: where ARLIB writes and the tools' files sit.</summary>
        public static readonly string ProgramFolder;

        // A program's base folder ends with a separator, which ARLIB relies on when it appends
        // names to it; xunit's test domain has none, so it is added here, once.
        static Driver()
        {
            AppDomainSetup setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
            setup.ApplicationBase = setup.ApplicationBase.TrimEnd('/') + "/";
            ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;
        }

        public Driver()
        {
            timer.Interval = 50;
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        public static void Click(object form, string handler)
        {
            Call(form, handler, null, EventArgs.Empty);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(target, value);
        }

        /// <summary>Runs the message loop until the condition holds; fails after the timeout.</summary>
        public static void Pump(Func<bool> until, int timeoutMs)
        {
            int end = Environment.TickCount + timeoutMs;
            while (!until())
            {
                Assert.True(Environment.TickCount < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Under dotnet test the program folder (Application.StartupPath) is the test host's, while
        /// ARLIB writes to and the tools sit in the test's own folder; this links the named entry of
        /// the test's folder into the program folder until disposed.
        /// </summary>
        public static IDisposable LinkIntoProgramFolder(string name)
        {
            string link = Path.Combine(Application.StartupPath, name);
            Run("ln", "-sfn", Path.Combine(ProgramFolder, name), link);
            return new Unlink(link);
        }

        private class Unlink : IDisposable
        {
            private readonly string link;

            public Unlink(string link)
            {
                this.link = link;
            }

            public void Dispose()
            {
                Run("rm", "-f", link);
            }
        }

        private static void Run(string file, params string[] args)
        {
            Process.Start(new ProcessStartInfo(file, "\"" + string.Join("\" \"", args) + "\"") { UseShellExecute = false }).WaitForExit();
        }

        // The id of a process whose command line holds the text, or 0.
        public static int Started(string text)
        {
            foreach (string d in Directory.GetDirectories("/proc"))
            {
                int pid;
                try
                {
                    if (int.TryParse(Path.GetFileName(d), out pid) && File.ReadAllText(d + "/cmdline").Contains(text))
                    {
                        return pid;
                    }
                }
                catch (IOException)
                {
                }
            }
            return 0;
        }

        public static void Pump(int ms)
        {
            int end = Environment.TickCount + ms;
            while (Environment.TickCount < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private void Answer()
        {
            foreach (Form f in new ArrayList(Application.OpenForms))
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(f));
                    f.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.Yes;
                }
                else if (f.Text == "Browse For Folder")
                {
                    f.DialogResult = DialogResult.OK;
                }
                else if (f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
                {
                    PressAccept(f);
                }
                else if (f.Modal && OnDialog != null)
                {
                    OnDialog(f);
                }
            }
        }

        private static bool PressAccept(Control c)
        {
            foreach (Control x in c.Controls)
            {
                if (x is Button && (x.Text == "Save" || x.Text == "Open"))
                {
                    ((Button)x).PerformClick();
                    return true;
                }
                if (PressAccept(x))
                {
                    return true;
                }
            }
            return false;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// A listener on a free 127.0.0.1 port in place of a logger: each 8-byte request header it
    /// reads gets the reply that the test's function makes of it.
    /// </summary>
    public class FakeLogger : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public FakeLogger(Func<byte[], byte[]> reply)
        {
            listener.Start();
            Thread serve = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (Socket c = listener.AcceptSocket())
                        {
                            byte[] head = new byte[8];
                            while (c.Receive(head) == 8)
                            {
                                c.Send(reply(head));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
            serve.IsBackground = true;
            serve.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>A reply header of the given Type, the request's Index, and the payload.</summary>
        public static byte[] Reply(ushort type, byte[] head, byte[] payload)
        {
            return BitConverter.GetBytes(type).Concat(head.Skip(2).Take(2)).Concat(BitConverter.GetBytes(payload.Length)).Concat(payload).ToArray();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
