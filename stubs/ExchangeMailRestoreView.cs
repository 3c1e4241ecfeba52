// Stand-in for the maker's Exchange Mail view (Alvovio.GIR.ExchangeMailControl): the mailboxes,
// folders and messages of the Exchange store in a recovery point's images
// (Exchange/<mailbox>/<folder>/.../<message>.eml). The program that GIR_OUTLOOK names stands in
// for Outlook.
namespace Alvovio.GIR.ExchangeMailControl
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Alvovio.GIR.GIRObjects;
    using Alvovio.GIR.MessageObjectProcessor;
    using Alvovio.GIR.UIControl;

    public class ExchangeMailRestoreView : UserControl
    {
        public ToolStrip exchangeMailRestoreToolStrip;
        private const string StorePrefix = "Exchange/";
        private const string DeletedFolder = "Recoverable Items";
        private readonly ToolStripDropDownButton recoverMailDropDownButton = new ToolStripDropDownButton("Recover Mail");
        private readonly TreeView folderTreeView = new TreeView { Name = "folderTreeView", Dock = DockStyle.Fill, HideSelection = false };
        private readonly ListView messageListView = new ListView { Name = "messageListView", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
        private readonly TextBox readingPaneTextBox = new TextBox { Name = "readingPaneTextBox", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly SplitContainer messageSplitContainer = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
        private List<MailItem> messages = new List<MailItem>();
        private bool showDeletedMessages;
        private Thread openMessagesThread;
        private Thread forwardMessagesThread;

        public ExchangeMailRestoreView()
        {
            this.exchangeMailRestoreToolStrip = new ToolStrip { Name = "exchangeMailRestoreToolStrip", CanOverflow = false };
            this.recoverMailDropDownButton.DropDownItems.Add("Recover to Folder...", null, (sender, e) => this.RecoverEmail());
            this.recoverMailDropDownButton.DropDownItems.Add("View in Outlook", null, (sender, e) => this.ViewMessageInOutlook());
            this.recoverMailDropDownButton.DropDownItems.Add("Forward", null, (sender, e) => this.ForwardMessages());
            this.exchangeMailRestoreToolStrip.Items.Add(this.recoverMailDropDownButton);

            this.messageListView.Columns.Add("From", 160);
            this.messageListView.Columns.Add("Subject", 220);
            this.messageListView.Columns.Add("Date", 160);
            this.messageSplitContainer.Panel1.Controls.Add(this.messageListView);
            this.messageSplitContainer.Panel2.Controls.Add(this.readingPaneTextBox);
            SplitContainer storeSplitContainer = new SplitContainer { Dock = DockStyle.Fill, Size = new System.Drawing.Size(700, 400), FixedPanel = FixedPanel.Panel1 };
            storeSplitContainer.SplitterDistance = 180;
            storeSplitContainer.Panel1.Controls.Add(this.folderTreeView);
            storeSplitContainer.Panel2.Controls.Add(this.messageSplitContainer);
            this.Controls.Add(storeSplitContainer);
            this.Controls.Add(this.exchangeMailRestoreToolStrip);

            this.folderTreeView.AfterSelect += (sender, e) => this.ShowFolder(e.Node.Tag as string);
            this.messageListView.SelectedIndexChanged += (sender, e) =>
            {
                MailItem item = this.ChosenMessages().FirstOrDefault();
                this.readingPaneTextBox.Text = item == null ? string.Empty : item.Body;
                this.EnableToolStripMenuItems();
            };
            this.EnableToolStripMenuItems();
        }

        public Action DismountCallback { get; set; }

        public StateChangeCallback StateChangeCallback { get; set; }

        public StateChangeMessageCallback StateChangeMessageCallback { get; set; }

        public bool HideReadingPane
        {
            get { return this.messageSplitContainer.Panel2Collapsed; }
            set { this.messageSplitContainer.Panel2Collapsed = value; }
        }

        /// <summary>Shows the Recoverable Items folder of each mailbox, which holds the deleted messages.</summary>
        public bool ShowDeletedMessages
        {
            get
            {
                return this.showDeletedMessages;
            }
            set
            {
                this.showDeletedMessages = value;
                this.ShowMailboxes();
            }
        }

        /// <summary>Cancel when the point holds no Exchange store; otherwise lists its mailboxes.</summary>
        public DialogResult SetRecoveryPoint(StateChangeCallback stateChangeCallback, RecoveryPoint recoveryPoint)
        {
            this.StateChangeCallback = stateChangeCallback;
            this.Close();
            this.Report(CurrentState.MountingVolumes);
            recoveryPoint.Mount();
            List<MailItem> found = recoveryPoint.Entries(StorePrefix)
                .Where(e => e.Value.FullName.EndsWith(".eml", StringComparison.OrdinalIgnoreCase) && e.Value.FullName.Count(c => c == '/') >= 3)
                .Select(e => new MailItem(e.Key, e.Value.FullName)).ToList();
            if (found.Count == 0)
            {
                MessageForm.Show("This recovery point holds no Exchange store.", null, MessageBoxButtons.OK);
                return DialogResult.Cancel;
            }

            this.Report(CurrentState.RepairingStore);
            this.Report(CurrentState.OpeningStore);
            this.messages = found;
            this.Report(CurrentState.OpenedStore);
            this.Report(CurrentState.LoadingMailboxList);
            this.ShowMailboxes();
            this.Report(CurrentState.LoadedMailboxList);
            return DialogResult.OK;
        }

        public void Close()
        {
            this.messages = new List<MailItem>();
            this.ShowMailboxes();
        }

        /// <summary>Recover Mail and its first item follow the chosen messages; View and Forward also need Outlook.</summary>
        public void EnableToolStripMenuItems()
        {
            bool chosen = this.messageListView.SelectedItems.Count > 0;
            this.recoverMailDropDownButton.Enabled = chosen;
            this.recoverMailDropDownButton.DropDownItems[0].Enabled = chosen;
            this.recoverMailDropDownButton.DropDownItems[1].Enabled = this.recoverMailDropDownButton.DropDownItems[2].Enabled =
                chosen && StartupCheckController.IsOutlookInstalled();
        }

        public bool IsOpenMessagesThreadBusy()
        {
            return this.openMessagesThread != null && this.openMessagesThread.IsAlive;
        }

        public bool IsForwardMessagesThreadBusy()
        {
            return this.forwardMessagesThread != null && this.forwardMessagesThread.IsAlive;
        }

        /// <summary>Writes each chosen message, as it is stored, into a folder that the user names.</summary>
        public void RecoverEmail()
        {
            List<MailItem> chosen = this.ChosenMessages().ToList();
            string destination = FolderPromptDlg.Ask(this, "Recover the chosen messages to:");
            if (destination == null)
            {
                return;
            }
            foreach (MailItem item in chosen)
            {
                File.WriteAllBytes(Path.Combine(destination, item.FileName), item.Content());
            }
            MessageForm.Show(string.Format("{0} message(s) recovered to {1}.", chosen.Count, destination), null, MessageBoxButtons.OK);
        }

        public void ViewMessageInOutlook()
        {
            List<KeyValuePair<string, byte[]>> files = this.ChosenMessages().Select(m => new KeyValuePair<string, byte[]>(m.FileName, m.Content())).ToList();
            this.openMessagesThread = StartOutlook(files);
        }

        /// <summary>Writes a draft per chosen message, "FW: " and its subject, with the message below.</summary>
        public void ForwardMessages()
        {
            List<KeyValuePair<string, byte[]>> drafts = new List<KeyValuePair<string, byte[]>>();
            foreach (MailItem item in this.ChosenMessages())
            {
                string draft = "Subject: FW: " + item.Subject + "\r\nMIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\nX-Unsent: 1\r\n\r\n" +
                    "-----Original Message-----\r\n" + Encoding.UTF8.GetString(item.Content());
                drafts.Add(new KeyValuePair<string, byte[]>("FW_" + item.FileName, Encoding.UTF8.GetBytes(draft)));
            }
            this.forwardMessagesThread = StartOutlook(drafts);
        }

        /// <summary>In the background, writes the files into the temporary folder and opens each in the Outlook stand-in.</summary>
        private static Thread StartOutlook(List<KeyValuePair<string, byte[]>> files)
        {
            string folder = GlobalSettings.Instance.TemporaryDirectory;
            string outlook = Environment.GetEnvironmentVariable("GIR_OUTLOOK");
            Thread thread = new Thread(() =>
            {
                foreach (KeyValuePair<string, byte[]> file in files)
                {
                    string path = Path.Combine(folder, file.Key);
                    File.WriteAllBytes(path, file.Value);
                    using (Process process = Process.Start(new ProcessStartInfo(outlook, "\"" + path + "\"") { UseShellExecute = false }))
                    {
                        process.WaitForExit();
                    }
                }
            }) { IsBackground = true };
            thread.Start();
            return thread;
        }

        private IEnumerable<MailItem> ChosenMessages()
        {
            return this.messageListView.SelectedItems.Cast<ListViewItem>().Select(i => (MailItem)i.Tag);
        }

        private void ShowMailboxes()
        {
            this.folderTreeView.Nodes.Clear();
            foreach (MailItem item in this.messages.Where(m => this.showDeletedMessages || !m.IsDeleted))
            {
                string[] folders = item.Folder.Split('/');
                TreeNodeCollection nodes = this.folderTreeView.Nodes;
                for (int i = 0; i < folders.Length; i++)
                {
                    string key = string.Join("/", folders, 0, i + 1);
                    TreeNode node = nodes.Cast<TreeNode>().FirstOrDefault(n => (string)n.Tag == key) ?? nodes.Add(folders[i]);
                    node.Tag = key;
                    nodes = node.Nodes;
                }
            }
            this.folderTreeView.ExpandAll();
            this.ShowFolder(null);
        }

        private void ShowFolder(string folder)
        {
            this.messageListView.Items.Clear();
            this.readingPaneTextBox.Text = string.Empty;
            if (folder != null)
            {
                this.Report(CurrentState.LoadingMailboxContent);
                foreach (MailItem item in this.messages.Where(m => m.Folder == folder))
                {
                    this.messageListView.Items.Add(new ListViewItem(new[] { item.From, item.Subject, item.Date }) { Tag = item });
                }
                this.Report(CurrentState.LoadedMailboxContent);
            }
            this.EnableToolStripMenuItems();
        }

        private void Report(CurrentState state)
        {
            if (this.StateChangeCallback != null)
            {
                this.StateChangeCallback(state);
            }
        }

        /// <summary>A message file of the store, with the headers that the list shows.</summary>
        private class MailItem
        {
            private readonly V2iFile image;
            private readonly string entryName;
            private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public MailItem(V2iFile image, string entryName)
            {
                this.image = image;
                this.entryName = entryName;
                string path = entryName.Substring(StorePrefix.Length);
                this.Folder = path.Substring(0, path.LastIndexOf('/'));
                this.FileName = Path.GetFileName(path);
                this.IsDeleted = this.Folder.Split('/')[1] == DeletedFolder;

                string text = Encoding.UTF8.GetString(this.Content()).Replace("\r\n", "\n");
                int end = text.IndexOf("\n\n", StringComparison.Ordinal);
                this.Body = end < 0 ? string.Empty : text.Substring(end + 2).Replace("\n", "\r\n");
                string name = null;
                foreach (string line in (end < 0 ? text : text.Substring(0, end)).Split('\n'))
                {
                    if (name != null && line.Length > 0 && char.IsWhiteSpace(line[0]))
                    {
                        this.headers[name] += " " + line.Trim();
                    }
                    else if (line.IndexOf(':') > 0)
                    {
                        name = line.Substring(0, line.IndexOf(':')).Trim();
                        this.headers[name] = line.Substring(line.IndexOf(':') + 1).Trim();
                    }
                }
            }

            public string Folder { get; private set; }

            public string FileName { get; private set; }

            public bool IsDeleted { get; private set; }

            public string Body { get; private set; }

            public string From
            {
                get { return this.Header("From"); }
            }

            public string Subject
            {
                get { return this.Header("Subject"); }
            }

            public string Date
            {
                get { return this.Header("Date"); }
            }

            public byte[] Content()
            {
                using (Stream stream = this.image.Archive.GetEntry(this.entryName).Open())
                using (MemoryStream buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }

            private string Header(string name)
            {
                string value;
                return this.headers.TryGetValue(name, out value) ? value : string.Empty;
            }
        }
    }
}
