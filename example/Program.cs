/*
 * Builds a window with the file control filling it above a log box, sends the control's log, open
 * and status events through one delegate to both the console and the box, and initializes the
 * provider when the form is shown and releases it when the form closes.
 */
using System;
using System.Windows.Forms;
using SCCSourceControl;

namespace Example
{
    /// <summary>
    /// Hosts UserControlFileSCC as an editor would: loads the provider DLL named on the command
    /// line and writes the control's events to the log below it and to standard output.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Form form = new Form();
            form.Text = "SCCSourceControl";
            form.Width = 900;
            form.Height = 600;
            TextBox textBoxLog = new TextBox();
            textBoxLog.Multiline = true;
            textBoxLog.ScrollBars = ScrollBars.Vertical;
            textBoxLog.Dock = DockStyle.Bottom;
            textBoxLog.Height = 160;
            UserControlFileSCC userControlFileSCC = new UserControlFileSCC();
            userControlFileSCC.Dock = DockStyle.Fill;
            // The filled control must be added before the bottom-docked log, because WinForms
            // docks the last-added control first: the log takes its strip and the control fills
            // what remains.
            form.Controls.Add(userControlFileSCC);
            form.Controls.Add(textBoxLog);

            Action<string> log = delegate (string stext)
            {
                Console.WriteLine(stext);
                textBoxLog.AppendText(stext + Environment.NewLine);
            };
            userControlFileSCC.eLogEvent += delegate (string stext) { log(stext); };
            userControlFileSCC.eOpenFile += delegate (string path) { log("Open : " + path); };
            userControlFileSCC.eSCCstatus += delegate (string status, string path) { log("Status : " + status + " " + path); };
            // The first command-line argument is passed as the provider path, and an empty string
            // is passed when there is none.
            form.Shown += delegate { userControlFileSCC.msscci.Initialize(args.Length > 0 ? args[0] : ""); };
            form.FormClosed += delegate { userControlFileSCC.msscci.Uninitialize(); };
            Application.Run(form);
        }
    }
}
