// Stand-in for the maker's Files and Folders view (Alvovio.GIR.FilesAndFoldersControl): the files
// of the chosen recovery point's volume images, and the versions of a file across the open folder.
namespace Alvovio.GIR.FilesAndFoldersControl
{
    using System.IO.Compression;
    using System.Windows.Forms;
    using Alvovio.GIR.MessageObjectProcessor;
    using Alvovio.GIR.UIControl;

    public class FileRestoreView : RestoreTreeView
    {
        private RecoveryPointFolder recoveryPointFolder;

        public bool IsVersionEnabled
        {
            get { return this.IsFileSelected; }
        }

        /// <summary>Mounts the folder's default recovery point and shows a node per volume image.</summary>
        public void SetRecoveryPoint(StateChangeCallback stateChangeCallback, StateChangeMessageCallback stateChangeMessageCallback, RecoveryPointFolder folder)
        {
            this.StateChangeCallback = stateChangeCallback;
            this.StateChangeMessageCallback = stateChangeMessageCallback;
            this.recoveryPointFolder = folder;
            this.Report(CurrentState.MountingVolumes);
            folder.DefaultRecoveryPoint.Mount();
            this.ShowFiles(folder.DefaultRecoveryPoint, string.Empty, true);
            this.Report(CurrentState.Idle);
        }

        /// <summary>Lists each recovery point of the open folder that holds the selected file.</summary>
        public void ShowVersionsDlg()
        {
            string entryName = this.SelectedFile.EntryName;
            using (Form dialog = new Form { Text = "Versions - " + entryName, ClientSize = new System.Drawing.Size(480, 220), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false })
            {
                ListView list = new ListView { Name = "versionsListView", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
                list.Columns.Add("Recovery point", 180);
                list.Columns.Add("Size", 100);
                list.Columns.Add("Modified", 180);
                foreach (RecoveryPoint point in this.recoveryPointFolder)
                {
                    foreach (V2iFile image in point.V2iFileList)
                    {
                        using (ZipArchive archive = ZipFile.OpenRead(image.Name))
                        {
                            ZipArchiveEntry entry = archive.GetEntry(entryName);
                            if (entry != null)
                            {
                                list.Items.Add(new ListViewItem(new[] { point.ToString(), entry.Length + " bytes", entry.LastWriteTime.LocalDateTime.ToString() }));
                            }
                        }
                    }
                }
                Button closeButton = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                dialog.Controls.Add(list);
                dialog.Controls.Add(closeButton);
                dialog.AcceptButton = dialog.CancelButton = closeButton;
                dialog.ShowDialog(this);
            }
        }
    }
}
