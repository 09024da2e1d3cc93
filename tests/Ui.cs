using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ScanToOffice.Tests
{
    /// <summary>
    /// Runs code on one Windows Forms thread and answers the dialogs that it opens, in order:
    /// each visible form that appears (an invisible message box owner aside) goes to the next handler.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                // As the host's UI thread starts: the SOAP client's Completed events come back on this thread.
                // EnableVisualStyles first, so that Mono opens the display before System.Drawing (see Example.Main).
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action a in work.GetConsumingEnumerable()) a();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static T Run<T>(Func<T> body, params Action<Form>[] dialogs)
        {
            T result = default(T);
            Exception error = null;
            int answered = 0;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                work.Add(() =>
                {
                    var seen = new HashSet<Form>();
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms)
                        {
                            if (!f.Visible || f.Opacity == 0 || seen.Contains(f) || answered >= dialogs.Length) continue;
                            seen.Add(f);
                            // Posted rather than run in the tick: a timer does not tick again while its
                            // handler runs, and a handler may open the next dialog.
                            Action<Form> handler = dialogs[answered++];
                            f.BeginInvoke((Action)(() =>
                            {
                                try { handler(f); }
                                catch (Exception ex) { if (error == null) error = ex; f.Close(); }
                            }));
                            break;
                        }
                    };
                    timer.Start();
                    try { result = body(); }
                    catch (Exception ex) { error = ex; }
                    timer.Stop();
                    timer.Dispose();
                    done.Set();
                });
                Assert.True(done.WaitOne(TimeSpan.FromSeconds(60)), "the UI thread did not finish");
            }
            if (error != null) throw new Exception("on the UI thread", error);
            Assert.Equal(dialogs.Length, answered);
            return result;
        }

        /// <summary>The text of a message box, or the form's caption.</summary>
        public static string Text(Form f)
        {
            FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return field != null ? (string)field.GetValue(f) : f.Text;
        }

        /// <summary>Answers a message box or closes a dialog with the given result.</summary>
        public static void Answer(Form f, DialogResult result)
        {
            f.DialogResult = result;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>Calls a private method of an internal class (Main, an event handler).</summary>
        public static object Call(Type type, object target, string method, params object[] args)
        {
            return type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                .Invoke(target, args);
        }
    }
}
