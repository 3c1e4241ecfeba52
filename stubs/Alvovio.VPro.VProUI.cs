// Stand-in for the maker's Alvovio.VPro.VProUI library: the host program's services (single
// instance, help, LiveUpdate, the connection to the backup service and its storage browser).
// Raising another process's window is not possible here, so those calls are plain.
namespace Alvovio.VPro.VProUI
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;
    using VProAuto;
    using VProObj;

    public static class Win32NativeManager
    {
        /// <summary>
        /// False when another instance runs: its process id is kept in a file in the temp folder,
        /// because Mono's named mutexes do not cross processes.
        /// </summary>
        public static bool IsApplicationLaunched(ref Mutex appMutex)
        {
            Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            string pidFile = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(program.Location) + ".pid");
            int ownId = Process.GetCurrentProcess().Id;
            int runningId;
            if (File.Exists(pidFile) && int.TryParse(File.ReadAllText(pidFile).Trim(), out runningId) && runningId != ownId && IsRunning(runningId))
            {
                return false;
            }
            File.WriteAllText(pidFile, ownId.ToString());
            appMutex = new Mutex();
            return true;
        }

        public static void ActivateRunningApp()
        {
        }

        public static void SetProp(IntPtr handle, int value)
        {
        }

        private static bool IsRunning(int processId)
        {
            try
            {
                return !Process.GetProcessById(processId).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }

    public static class UIMainUtils
    {
        public static string GetProductName()
        {
            return Application.ProductName;
        }
    }

    public static class BetaComments
    {
        public static void InitBetaComments()
        {
        }
    }

    public static class RemoteCallback
    {
        public static void CreateRemoteConfiguration()
        {
        }
    }

    public static class ProtectorUtils
    {
        /// <summary>Opens Help/topic from the folder of the program that asks, with the system's default program.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DisplayHelp(string topic)
        {
            string page = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), "Help", topic);
            if (!File.Exists(page))
            {
                throw new FileNotFoundException("The help file for this product cannot be located: " + page, page);
            }
            Alvovio.GIR.UIControl.DefaultProgram.Open(page);
        }
    }

    /// <summary>The updater is the program that GIR_LIVEUPDATE names.</summary>
    public static class LiveUpdate
    {
        public static bool IsLiveUpdateInstalled
        {
            get
            {
                string updater = Environment.GetEnvironmentVariable("GIR_LIVEUPDATE");
                return !string.IsNullOrEmpty(updater) && File.Exists(updater);
            }
        }

        /// <summary>False when the updater does not start; throws when it is not installed.</summary>
        public static bool LaunchLiveUpdateApplication()
        {
            if (!IsLiveUpdateInstalled)
            {
                throw new FileNotFoundException("LiveUpdate is not installed.");
            }
            try
            {
                Process.Start(new ProcessStartInfo(Environment.GetEnvironmentVariable("GIR_LIVEUPDATE")) { UseShellExecute = false });
                return true;
            }
            catch (Win32Exception)
            {
                return false;
            }
        }
    }

    public class DlgUserAssistance : Form
    {
        public DlgUserAssistance()
        {
            this.Text = "User Assistance";
            this.ClientSize = new System.Drawing.Size(360, 80);
            this.Controls.Add(new Label { Text = "For help, choose Help > Help and Support.", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        }
    }

    public class ManagedComputer
    {
        public string Name { get; internal set; }
    }

    public class ManagedComputers
    {
        public ManagedComputer LocalComputer { get; private set; }

        public static ManagedComputers GetManagedComputers()
        {
            return new ManagedComputers { LocalComputer = new ManagedComputer { Name = Environment.MachineName } };
        }
    }

    /// <summary>A connection to the backup service of a computer; only this computer answers.</summary>
    public class VProConnection
    {
        private readonly string computerName;

        public VProConnection(ProtectorAutoClass protector, string computerName)
        {
            this.computerName = computerName;
        }

        public bool IsConnected { get; private set; }

        public void ConnectComputer()
        {
            this.IsConnected = string.Equals(this.computerName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>Lists the files under GIR_STORAGE that match the filter; ImageLocation names the chosen one.</summary>
    public class DlgOpenStorageFileBrowser : Form
    {
        private readonly ListBox fileListBox = new ListBox { Name = "fileListBox", Dock = DockStyle.Fill };

        public DlgOpenStorageFileBrowser(VProConnection connection, object location, object options, string filter)
        {
            this.Text = "Open Storage File";
            this.ClientSize = new System.Drawing.Size(480, 300);
            // Right to left: Cancel stands right of OK.
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttonPanel.Controls.AddRange(new Control[] { cancelButton, okButton });
            this.Controls.Add(this.fileListBox);
            this.Controls.Add(buttonPanel);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;

            string storage = Environment.GetEnvironmentVariable("GIR_STORAGE");
            if (connection.IsConnected && !string.IsNullOrEmpty(storage) && Directory.Exists(storage))
            {
                // The filter alternates descriptions and patterns: "Files (*.x)|*.x||".
                string[] patterns = filter.Split('|').Where((part, i) => i % 2 == 1 && part.Length > 0).ToArray();
                foreach (string pattern in patterns)
                {
                    this.fileListBox.Items.AddRange(Directory.GetFiles(storage, pattern, SearchOption.AllDirectories));
                }
            }
            this.FormClosing += (sender, e) =>
            {
                if (this.DialogResult == DialogResult.OK && this.fileListBox.SelectedItem == null)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            };
        }

        public object ImageLocation
        {
            get { return this.fileListBox.SelectedItem == null ? null : new OstLocation((string)this.fileListBox.SelectedItem); }
        }

        private class OstLocation : IOstLocation
        {
            public OstLocation(string name)
            {
                this.Name = name;
            }

            public string Name { get; private set; }
        }
    }
}
