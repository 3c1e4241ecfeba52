using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Alvovio.GIR.GranularRestore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GranularRestore.Tests
{
    /// <summary>
    /// Runs the program's windows on a UI thread of their own while the test, on its thread, acts
    /// on them as a user would: it waits for a window, reads it and clicks in it.
    /// </summary>
    internal sealed class App : IDisposable
    {
        private readonly Thread thread;
        private readonly ManualResetEvent ready = new ManualResetEvent(false);
        private Control invoker;
        private Exception failure;

        private App(Action run)
        {
            this.thread = new Thread(() =>
            {
                try
                {
                    this.invoker = new Control();
                    this.invoker.CreateControl();
                    this.ready.Set();
                    run();
                }
                catch (Exception ex)
                {
                    this.failure = ex;
                }
                finally
                {
                    // A window that an exception left open goes with its thread.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        form.Dispose();
                    }
                    this.Ended = true;
                    this.ready.Set();
                }
            });
            this.thread.SetApartmentState(ApartmentState.STA);
            this.thread.IsBackground = true;
            this.thread.Start();
            this.ready.WaitOne();
        }

        public bool Ended { get; private set; }

        public MainForm Main
        {
            get { return this.Do(() => Application.OpenForms.OfType<MainForm>().FirstOrDefault()); }
        }

        /// <summary>Behind the licence check, with every area allowed and the files area chosen.</summary>
        public static void AllowEveryArea()
        {
            Alvovio.GIR.GIRObjects.RTCController.SetRTCForTest(Alvovio.GIR.GIRObjects.RTCFileStatus.FileValid, true, true, true, true);
            Alvovio.GIR.GranularRestore.Properties.Settings.Default.UserSelectedTabPageIndex = 0;
            Alvovio.GIR.GranularRestore.Properties.Settings.Default.Save();
        }

        /// <summary>The program's own start: Program.Main with these arguments.</summary>
        public static App StartProgram(params string[] args)
        {
            MethodInfo main = typeof(MainForm).Assembly.GetType("Alvovio.GIR.GranularRestore.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            return new App(() => main.Invoke(null, new object[] { args }));
        }

        /// <summary>
        /// The main window as Program.Main runs it, past the single-instance check. The loop here
        /// ends when the window is gone: Mono's own loop does not always end with its main form.
        /// </summary>
        public static App Start(params string[] args)
        {
            return new App(() =>
            {
                MainForm main = new MainForm(args);
                main.Show();
                while (!main.IsDisposed)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            });
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Call(object owner, Type type, string method, params object[] args)
        {
            type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        public T Do<T>(Func<T> action)
        {
            IAsyncResult result = this.invoker.BeginInvoke(action);
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!result.AsyncWaitHandle.WaitOne(100))
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("The UI thread is busy, perhaps in a dialog that nothing answers.");
                }

                if (this.Ended)
                {
                    throw new InvalidOperationException("The UI thread has ended. " + this.failure);
                }
            }
            return (T)this.invoker.EndInvoke(result);
        }

        public void Do(Action action)
        {
            this.Do(() =>
            {
                action();
                return 0;
            });
        }

        /// <summary>Clicks asynchronously, so that a modal dialog the click opens does not block the test.</summary>
        public void Click(ToolStripItem item)
        {
            this.invoker.BeginInvoke((Action)(() => item.PerformClick()));
        }

        public void Click(Button button)
        {
            this.invoker.BeginInvoke((Action)(() => button.PerformClick()));
        }

        public void Click(Form form, string buttonText)
        {
            Button button = this.Do(() => Controls(form).OfType<Button>().First(b => b.Visible && b.Text.Replace("&", string.Empty) == buttonText));
            this.Click(button);
        }

        /// <summary>Opens a menu as a user would, so that its DropDownOpening handler runs.</summary>
        public void Open(ToolStripMenuItem menu)
        {
            this.Do(() =>
            {
                menu.ShowDropDown();
                menu.HideDropDown();
            });
        }

        /// <summary>The topmost visible form of type T that matches, waited for.</summary>
        public T WaitFor<T>(Func<T, bool> match = null) where T : Form
        {
            T found = null;
            this.WaitUntil(() => (found = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && (match == null || match(f)))) != null);
            return found;
        }

        /// <summary>Waits for the next message box, answers it with the button given, and returns its text.</summary>
        public string Answer(string buttonText = "OK")
        {
            Form box = this.WaitFor<Form>(f => f.GetType().Name == "MessageForm");
            string text = this.Do(() => box.Controls["messageLabel"].Text);
            this.Click(box, buttonText);
            this.WaitUntil(() => box.IsDisposed || !box.Visible);
            return text;
        }

        /// <summary>Waits for the condition, checked on the UI thread; once that thread has ended, here.</summary>
        public void WaitUntil(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (true)
            {
                bool ended = this.Ended;
                try
                {
                    if (ended ? condition() : this.Do(condition))
                    {
                        return;
                    }
                }
                catch (InvalidOperationException) when (this.Ended && !ended)
                {
                    continue;
                }
                Assert.False(ended, "The UI thread has ended. " + this.failure);
                Assert.True(DateTime.Now < end, "Timed out waiting on the UI.");
                Thread.Sleep(50);
            }
        }

        public static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>Closes whatever is still open, as a user would, and waits for the UI thread to end.</summary>
        public void Dispose()
        {
            for (int i = 0; i < 50 && !this.Ended; i++)
            {
                try
                {
                    this.invoker.BeginInvoke((Action)(() =>
                    {
                        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                        if (top != null)
                        {
                            top.Close();
                        }

                    }));
                }
                catch (InvalidOperationException)
                {
                }
                Thread.Sleep(200);
            }
            this.thread.Join(5000);
        }
    }
}
