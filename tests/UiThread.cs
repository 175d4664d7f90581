using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// The one UI thread of the test run. The launchers hold one shared control each and Mainform uses them all
    /// from its one thread, so every test class does its WinForms work here, as the program does.
    /// </summary>
    static class UiThread
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static UiThread()
        {
            // The program and the panels keep their data under Application.LocalUserAppDataPath, which Mono
            // builds from XDG_DATA_HOME: a temp folder, not the user's home.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "galdaria_tests_data"));
            Thread t = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        /// <summary>Runs action on the UI thread, waits for it and rethrows what it threw.</summary>
        public static void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                error.Throw();
        }

        /// <summary>Lets the UI thread's messages and timers run for ms milliseconds.</summary>
        public static void Pump(int ms)
        {
            WaitFor(() => false, ms);
        }

        /// <summary>Lets the messages and timers run until cond holds or ms pass; tells whether it held.</summary>
        public static bool WaitFor(Func<bool> cond, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!cond())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>Calls a control's event method (OnClick, OnMouseUp, ...) as the user's input does.</summary>
        public static void Raise(Control c, string method, EventArgs e)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        /// <summary>Hands a key to a form's ProcessCmdKey, as a key press does; tells whether the form took it.</summary>
        public static bool PressKey(Form f, Keys key)
        {
            Message m = new Message();
            MethodInfo pck = f.GetType().GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic);
            return (bool)pck.Invoke(f, new object[] { m, key });
        }
    }
}
