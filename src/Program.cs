/*
 * Starts the GranularRestore application so that only one instance runs; a second launch activates
 * the running one and returns. Debug logging starts with the assembly's ProductShortName as its
 * prefix, an empty prefix if that attribute is absent, and the main form then runs on this STA
 * thread with the command-line arguments. An exception escaping startup or the message loop is
 * written to the application event log and shown in an error dialog, and the finally block logs a
 * stop line and stops debugging.
 */
namespace Alvovio.GIR.GranularRestore
{
    using System;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Reflection;
    using System.Text;
    using System.Security;
    using System.Security.Permissions;
    using System.Drawing.Drawing2D;
    using System.Threading;

    using Alvovio.UI.Forms;
    using Alvovio.UI.Controls;
    using Alvovio.VPro.VProUI;

    using Alvovio.GIR.UIControl;
    using Alvovio.GIR.MessageObjectProcessor;
    using Alvovio.GIR.GranularRestore.Properties;

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // ThrowException mode lets UI-thread exceptions leave Application.Run and reach
                // the catch below rather than the default thread-exception dialog.
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

                Mutex appMutex = null;
                if (!Win32NativeManager.IsApplicationLaunched(ref appMutex))
                {
                    Win32NativeManager.ActivateRunningApp();
                    return;
                }

                // Init the debug module at fist
                string prefix = string.Empty;
                ProductShortName nameAttribute = Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(ProductShortName)) as ProductShortName;
                if (nameAttribute != null)
                {
                    prefix = nameAttribute.ShortName;
                }
                DebugController.InitDebugging(prefix);
                DebugController.OutputDebugInfo("----- Start GranularRestore.exe at :" + DateTime.Now + " -----");

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                BetaComments.InitBetaComments();

                Application.Run(new MainForm(args));

                // Keeping appMutex referenced until Application.Run returns prevents the mutex
                // object from being collected while the form is open.
                GC.KeepAlive(appMutex);
            }
            catch (Exception ex)
            {
                string info = string.Format(Strings.ResourceManager.GetString("ERR_CANNOT_LAUNCH_PROGRAM"), "GranularRestore.exe");
                // The message is the formatted launch error, a colon, a new line, the exception
                // type in parentheses, another new line, then the exception message.
                string errMsg = string.Format("{0}: {1}({2}){1}{3}", info, Environment.NewLine, ex.GetType().Name, ex.Message);
                DebugController.WriteAppEventLog(EventLogEntryType.Error, UIMainUtils.GetProductName(), 1000, errMsg);

                AlertDialog.ShowError("GranularRestore Error", "Error in Main.\n" + ex.Message, ex, null);
            }
            finally
            {
                DebugController.OutputDebugInfo("----- Stop GranularRestore.exe at :" + DateTime.Now + "-----" + Environment.NewLine);
                DebugController.StopDebugging();
            }
        }
    }
}
