using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SmartMultiTap.Tests
{
    /// <summary>
    /// Runs test code on one long-lived UI thread, as the program runs on its main thread, and
    /// answers the modal dialogs that the code opens.
    /// </summary>
    internal static class Ui
    {
        public const string RegistryRoot = @"Software\SYRATIX Systems\SmartMultiTap";
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            // As Program.Main sets it before the first form.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>Runs body on the UI thread and waits for it; an exception is thrown here.</summary>
        public static void Run(Action body)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            work.Add(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            if (!done.WaitOne(TimeSpan.FromMinutes(3)))
                throw new TimeoutException("UI thread did not finish");
            if (error != null)
                throw new Exception("on the UI thread: " + error.Message, error);
        }

        /// <summary>Runs body on a thread of its own, as a second program would.</summary>
        public static void RunElsewhere(Action body)
        {
            Exception error = null;
            Thread thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromMinutes(3)))
                throw new TimeoutException("thread did not finish");
            if (error != null)
                throw new Exception("on the other thread: " + error.Message, error);
        }

        /// <summary>Starts with no settings stored under the program's registry key.</summary>
        public static void ClearSettings()
        {
            // The key itself stays: Mono's registry loses what is written later under a key that
            // was deleted while the process runs.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryRoot))
            {
                foreach (string name in key.GetValueNames()) key.DeleteValue(name);
                foreach (string name in key.GetSubKeyNames()) key.DeleteSubKeyTree(name);
            }
        }

        /// <summary>The private control or field of a form, as the designer named it.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }
    }

    /// <summary>
    /// While alive, answers every dialog that opens: a message box (on any thread) is recorded
    /// and answered OK or Yes (or as the test says); any other new modal form is handed to the
    /// handler, which closes it.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        readonly HashSet<Form> known = new HashSet<Form>();
        readonly Action<Form> handler;
        public DialogResult Answer = DialogResult.Yes;

        public Dialogs(Action<Form> handler = null)
        {
            this.handler = handler;
            foreach (Form f in Snapshot()) known.Add(f);
            timer.Interval = 100;
            timer.Tick += (s, e) => AnswerAll();
            timer.Start();
        }

        static List<Form> Snapshot()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms) forms.Add(f);
            return forms;
        }

        void AnswerAll()
        {
            foreach (Form f in Snapshot())
            {
                if (known.Contains(f) || !f.Visible) continue;
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                {
                    known.Add(f);
                    lock (Messages) Messages.Add((string)text.GetValue(f));
                    MessageBoxButtons buttons = (MessageBoxButtons)f.GetType().GetField("msgbox_buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                    DialogResult result = buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? Answer : DialogResult.OK;
                    // Posted to the box's own thread, which may be another than this one.
                    f.BeginInvoke((MethodInvoker)(() => f.DialogResult = result));
                }
                else if (handler != null && f.Modal)
                {
                    known.Add(f);
                    // Posted, not called: a dialog that the handler opens must find the timer free.
                    f.BeginInvoke(handler, f);
                }
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
