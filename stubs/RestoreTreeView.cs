// Stand-in part shared by the maker's Files and Folders and SharePoint Documents views: a tree with
// check boxes over the files of a mounted recovery point, and the restore, open and properties
// work on them.
namespace Alvovio.GIR.UIControl
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows.Forms;
    using Alvovio.GIR.MessageObjectProcessor;

    public abstract class RestoreTreeView : UserControl
    {
        protected readonly TreeView FileTreeView = new TreeView { Name = "fileTreeView", Dock = DockStyle.Fill, CheckBoxes = true, HideSelection = false };

        protected RestoreTreeView()
        {
            this.Controls.Add(this.FileTreeView);
            this.FileTreeView.AfterCheck += (sender, e) =>
            {
                // A checked folder checks what it holds.
                if (e.Action != TreeViewAction.Unknown)
                {
                    CheckChildren(e.Node);
                }
            };
        }

        public StateChangeCallback StateChangeCallback { get; set; }

        public StateChangeMessageCallback StateChangeMessageCallback { get; set; }

        public bool IsFileSelected
        {
            get { return this.FileTreeView.SelectedNode != null && this.FileTreeView.SelectedNode.Tag is FileItem; }
        }

        public bool IsFileChecked
        {
            get { return this.CheckedFiles().Any(); }
        }

        protected FileItem SelectedFile
        {
            get { return this.FileTreeView.SelectedNode.Tag as FileItem; }
        }

        public void Close()
        {
            this.FileTreeView.Nodes.Clear();
        }

        /// <summary>Writes each checked file, with its folders, into a folder that the user names.</summary>
        public void RestoreFiles()
        {
            string destination = FolderPromptDlg.Ask(this, "Restore the checked files to:");
            if (destination == null)
            {
                return;
            }

            List<FileItem> files = this.CheckedFiles().ToList();
            foreach (FileItem file in files)
            {
                string target = Path.Combine(destination, file.Path.Replace('/', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                file.Entry().ExtractToFile(target, true);
            }
            MessageForm.Show(string.Format("{0} file(s) restored to {1}.", files.Count, destination), null, MessageBoxButtons.OK);
        }

        /// <summary>Writes the selected file into the temporary folder and opens it with its default program.</summary>
        public void OpenFile()
        {
            this.Report(CurrentState.LoadingDocument);
            FileItem file = this.SelectedFile;
            string target = Path.Combine(GlobalSettings.Instance.TemporaryDirectory, Path.GetFileName(file.Path));
            file.Entry().ExtractToFile(target, true);
            this.Report(CurrentState.LoadedDocument);
            DefaultProgram.Open(target);
        }

        public void DisplayFileProperties()
        {
            FileItem file = this.SelectedFile;
            ZipArchiveEntry entry = file.Entry();
            string folder = "/" + (Path.GetDirectoryName(entry.FullName) ?? string.Empty).Replace('\\', '/');
            MessageForm.Show(string.Format("Name: {0}\r\nFolder: {1}\r\nSize: {2} bytes\r\nModified: {3}", entry.Name, folder, entry.Length, entry.LastWriteTime.LocalDateTime),
                "Properties", MessageBoxButtons.OK);
        }

        /// <summary>Fills the tree with the point's files whose path starts with the prefix.</summary>
        protected void ShowFiles(RecoveryPoint point, string prefix, bool nodePerImage)
        {
            this.FileTreeView.BeginUpdate();
            this.FileTreeView.Nodes.Clear();
            foreach (KeyValuePair<V2iFile, ZipArchiveEntry> pair in point.Entries(prefix))
            {
                TreeNodeCollection nodes = this.FileTreeView.Nodes;
                if (nodePerImage)
                {
                    nodes = Child(nodes, Path.GetFileName(pair.Key.Name)).Nodes;
                }
                string path = pair.Value.FullName.Substring(prefix.Length);
                string[] parts = path.Split('/');
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    nodes = Child(nodes, parts[i]).Nodes;
                }
                nodes.Add(new TreeNode(parts[parts.Length - 1]) { Tag = new FileItem(pair.Key, pair.Value.FullName, path) });
            }
            this.FileTreeView.EndUpdate();
        }

        protected void Report(CurrentState state)
        {
            if (this.StateChangeCallback != null)
            {
                this.StateChangeCallback(state);
            }
        }

        private static TreeNode Child(TreeNodeCollection nodes, string text)
        {
            return nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text && n.Tag == null) ?? nodes.Add(text);
        }

        private static void CheckChildren(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = node.Checked;
                CheckChildren(child);
            }
        }

        private IEnumerable<FileItem> CheckedFiles()
        {
            Stack<TreeNode> nodes = new Stack<TreeNode>(this.FileTreeView.Nodes.Cast<TreeNode>());
            while (nodes.Count > 0)
            {
                TreeNode node = nodes.Pop();
                if (node.Checked && node.Tag is FileItem)
                {
                    yield return (FileItem)node.Tag;
                }
                foreach (TreeNode child in node.Nodes)
                {
                    nodes.Push(child);
                }
            }
        }

        /// <summary>A file of a mounted image; Path is where it is restored to, under the chosen folder.</summary>
        protected class FileItem
        {
            public FileItem(V2iFile image, string entryName, string path)
            {
                this.Image = image;
                this.EntryName = entryName;
                this.Path = path;
            }

            public V2iFile Image { get; private set; }

            public string EntryName { get; private set; }

            public string Path { get; private set; }

            public ZipArchiveEntry Entry()
            {
                return this.Image.Archive.GetEntry(this.EntryName);
            }
        }
    }

    /// <summary>Asks for a folder: typed, or chosen with Browse.</summary>
    internal class FolderPromptDlg : Form
    {
        private readonly TextBox folderTextBox = new TextBox { Name = "folderTextBox", Bounds = new System.Drawing.Rectangle(12, 32, 330, 23) };

        private FolderPromptDlg(string prompt)
        {
            this.Text = "Select Folder";
            this.ClientSize = new System.Drawing.Size(450, 100);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            Button browseButton = new Button { Text = "Browse...", Bounds = new System.Drawing.Rectangle(350, 31, 88, 25) };
            Button okButton = new Button { Text = "OK", Bounds = new System.Drawing.Rectangle(256, 66, 88, 25), DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Cancel", Bounds = new System.Drawing.Rectangle(350, 66, 88, 25), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { new Label { Text = prompt, Bounds = new System.Drawing.Rectangle(12, 10, 426, 18) }, this.folderTextBox, browseButton, okButton, cancelButton });
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            browseButton.Click += (sender, e) =>
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = this.folderTextBox.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        this.folderTextBox.Text = dialog.SelectedPath;
                    }
                }
            };
        }

        /// <summary>The folder, created when missing; null when cancelled or left empty.</summary>
        internal static string Ask(IWin32Window owner, string prompt)
        {
            using (FolderPromptDlg dialog = new FolderPromptDlg(prompt))
            {
                string folder = dialog.ShowDialog(owner) == DialogResult.OK ? dialog.folderTextBox.Text.Trim() : string.Empty;
                if (folder.Length == 0)
                {
                    return null;
                }
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
