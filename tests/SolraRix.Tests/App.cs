using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolraRix.Tests
{
    /// <summary>
    /// Runs the program as Program.Main does, against the stand-ins that stubs/start.sh started:
    /// one UI thread for the whole run, the main window created on it after the sign-in.
    /// </summary>
    static class App
    {
        static Control ui;
        static MainMenu current;

        static App()
        {
            // The thread must not touch App's statics while this initializer waits for it.
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            ui = control;
        }

        /// <summary>A control of a form, by the name of its field.</summary>
        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Runs f on the UI thread and returns its result.</summary>
        public static T Ui<T>(Func<T> f)
        {
            return (T)ui.Invoke(f);
        }

        public static void Ui(Action a)
        {
            ui.Invoke(a);
        }

        /// <summary>Lets the UI thread handle what was posted to it, e.g. by the queue's worker.</summary>
        public static void Pump()
        {
            Ui(() => Application.DoEvents());
        }

        /// <summary>Resets the stand-ins' state and the data folder, signs in and opens the main window.</summary>
        public static MainMenu Start(string user, string password, bool reset = true)
        {
            if (reset) Reset();
            Assert.Null(Program.Start(user, password));
            return Ui(() =>
            {
                if (current != null) current.Close();
                current = new MainMenu();
                current.Show();
                return current;
            });
        }

        public static void Reset()
        {
            Service("/__test/reset", "");
            foreach (string dir in new[] { Machine.pcPath, Machine.apkPath, Machine.pdfPath })
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
            File.Delete(Machine.appPath + "platforms.txt");
        }

        /// <summary>Starts as a teacher whose subscription a test's own call set (3 machines).</summary>
        public static MainMenu StartSubscribed()
        {
            Reset();
            Service("/__test/account", "username=teacher&IsSubbed=true&MaxMachines=3");
            return Start("teacher", "teacher", reset: false);
        }

        /// <summary>Closes every window a test left open, the main window aside.</summary>
        public static void CloseWindows()
        {
            Ui(() =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !(f is MainMenu)).ToList())
                    form.Close();
            });
        }

        /// <summary>Selects a unit in the store list.</summary>
        public static void Select(MainMenu menu, string unit)
        {
            Ui(() => menu.storeManager.unitBox.Items.Cast<ListViewItem>().Single(i => i.Text == unit).Selected = true);
        }

        /// <summary>Clicks one of MainMenu's links as its LinkClicked would.</summary>
        public static void ClickLink(MainMenu menu, string link, string handler)
        {
            typeof(MainMenu).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(menu, new object[] { Field<LinkLabel>(menu, link), new LinkLabelLinkClickedEventArgs(null) });
        }

        /// <summary>The rows' first cells.</summary>
        public static string[] Names(ListView box)
        {
            return Ui(() => box.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
        }

        /// <summary>Each row's cells joined by "|".</summary>
        public static string[] Rows(ListView box)
        {
            return box.Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        /// <summary>A test's own call to the peltevo stand-in (test-only requests such as setting a subscription), as the signed-in account.</summary>
        public static string Service(string path, string form)
        {
            var request = (HttpWebRequest)WebRequest.Create(Program.PeltevoApi + path);
            request.Headers.Add("Authorization", "Bearer " + Account.nexusToken);
            request.Method = "POST";

            request.ContentType = "application/x-www-form-urlencoded";
            byte[] data = Encoding.ASCII.GetBytes(form);
            request.ContentLength = data.Length;
            using (var stream = request.GetRequestStream()) stream.Write(data, 0, data.Length);
            using (var reader = new StreamReader(request.GetResponse().GetResponseStream())) return reader.ReadToEnd();
        }

        /// <summary>Waits (pumping the UI thread) until the condition holds, failing after the timeout.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!Ui(condition))
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(200);
            }
        }
    }
}
