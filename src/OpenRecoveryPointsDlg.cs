/*
 * Lets the user pick where recovery points come from: this computer's latest points, an alternate
 * index file typed or browsed to, or another computer listed from a storage location. Each radio
 * button change first disables every optional control, then enables only the group for the checked
 * choice and sets okButton from that group's input. On OK the chosen source is checked and the
 * result is left in Tag: an array of reachable recovery point entries for the local or listed
 * computer, or the trimmed index file path for the alternate choice. DialogResult becomes OK only
 * after that check passes, so the caller reads Tag only then.
 */
namespace Alvovio.GIR.GranularRestore
{
    using System;
    using System.Windows.Forms;
    using System.Net;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Drawing.Drawing2D;
    using RPAM;

    using Alvovio.UI.Controls;

    using Alvovio.GIR.UIControl;
    using Alvovio.GIR.MessageObjectProcessor;
    using Alvovio.GIR.GranularRestore.Properties;

    public partial class OpenRecoveryPointsDlg : BaseDialogView
    {
        #region Constructors and Destructors

        public OpenRecoveryPointsDlg()
        {
            this.InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Called through the base dialog's localization hook; the button captions and the folder
        /// browser's description come from the resource strings.
        /// </summary>
        protected override void Localize()
        {
            this.okButton.Text = Resources.OKText;
            this.cancelButton.Text = Resources.CancelText;
            this.folderBrowserDialog.Description = Resources.FolderBrowserDialogDescription;
        }

        protected override void HighContrast()
        {
            this.BackColor = Color.Black;
        }

        #region misc

        /// <summary>
        /// Turns off the controls of both the alternate-file and other-computer groups but leaves
        /// okButton alone. OnRadioButtonCheckedChanged calls it first, so every choice starts from
        /// the same state before its own group is enabled.
        /// </summary>
        private void DisableControlState()
        {
            this.systemIndexFilenameLabel.Enabled = false;
            this.systemIndexTextBox.Enabled = false;
            this.browseSymButton.Enabled = false;
            this.computerCustomGridViewList.Enabled = false;
            this.browseImageLocationButton.Enabled = false;
            this.imageLocationTextBox.Enabled = false;
        }

        /// <summary>
        /// Queries the recovery points recorded for computerName and keeps only those whose file
        /// can be reached. A COMException from the query, or nothing left after filtering, shows a
        /// message and returns false. On success the kept entries go into Tag as an IV2iImageInfo
        /// array, which OnOkClick relies on before closing the dialog.
        /// </summary>
        private bool IsRecoveryPointExist(string computerName)
        {
            IV2iImageInfo[] recoverypoints = null;
            try
            {
                recoverypoints = RecoveryPointAccessor.GetRecoveryPoints(computerName);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                UIControl.MsgBox.Show(Resources.NoRecoveryPointAvaliable);
                DebugController.OutputDebugInfo(ex.ToString());
                return false;
            }

            // The two string lists cache UNC folders already found unreachable or reachable, so a
            // share holding many recovery points is checked once per call instead of once per
            // point.
            List<IV2iImageInfo> openablePoints = new List<IV2iImageInfo>();
            List<string> notAccessableUNCPaths = new List<string>();
            List<string> accessableUNCPaths = new List<string>();
            foreach (IV2iImageInfo info in recoverypoints)
            {
                DebugController.OutputDebugInfo(string.Format("IsRecoveryPointExist: Location is - '{0}'", info.FilePath));
                String dir = Path.GetDirectoryName(info.FilePath);
                // Only folders starting with two backslashes that are not yet known to be
                // reachable go through the share check; local folders go straight to the file test
                // below.
                if (dir.StartsWith(@"\\") && accessableUNCPaths.BinarySearch(dir) < 0)
                {
                    if (notAccessableUNCPaths.BinarySearch(dir) >= 0)
                    {
                        DebugController.OutputDebugInfo(string.Format("IsRecoveryPointExist: Location '{0}' is NOT accessible, File - '{0}'", info.FilePath));
                        continue;
                    }

                    if (UIControlUtil.IsValidUNCPath(dir, Handle))
                    {
                        DebugController.OutputDebugInfo(string.Format("IsRecoveryPointExist: Location '{0}' is accessible.", dir));
                        accessableUNCPaths.Add(dir);
                    }
                    else
                    {
                        DebugController.OutputDebugInfo(string.Format("IsRecoveryPointExist: Location '{0}' is NOT accessible. IsValidUNCPath failed", dir));
                        // Remembering the failed folder lets later points in the same folder be
                        // skipped without calling IsValidUNCPath again.
                        notAccessableUNCPaths.Add(dir);
                        continue;
                    }
                }

                // A reachable folder may no longer hold the file, so each file is tested and
                // missing ones are left out of the result.
                if (!File.Exists(info.FilePath))
                {
                    DebugController.OutputDebugInfo(string.Format("IsRecoveryPointExist: File does not exist, File - '{0}'", info.FilePath));
                    continue;
                }

                openablePoints.Add(info);
            }

            if (openablePoints.Count() == 0)
            {
                UIControl.MsgBox.Show(Resources.NoRecoveryPointExist);
                return false;
            }

            Tag = openablePoints.ToArray();

            return true;
        }

        /// <summary>
        /// Opens the folder browser at the typed location and reloads the computer list from the
        /// folder picked. A UNC location that fails IsValidUNCPath stops before the browser opens,
        /// and cancelling leaves both the grid and the text box as they were. The grid is cleared
        /// only after OK, so an empty selection leaves it empty with an error.
        /// </summary>
        private void SearchComputers()
        {
            string location = this.imageLocationTextBox.Text.Trim();
            if (location.StartsWith(@"\\") && !IsValidUNCPath(location))
            {
                return;
            }

            this.folderBrowserDialog.SelectedPath = this.imageLocationTextBox.Text.Trim();
            if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            this.computerCustomGridViewList.Rows.Clear();
            if (string.IsNullOrEmpty(folderBrowserDialog.SelectedPath))
            {
                UIControl.ErrBox.Show(string.Format(Resources.InvalidLocation, folderBrowserDialog.SelectedPath));
                return;
            }

            this.imageLocationTextBox.Text = folderBrowserDialog.SelectedPath;
            LoadComputerList();
        }

        /// <summary>
        /// Fills the grid from the storage location in imageLocationTextBox. okButton stays
        /// disabled while loading and afterwards is enabled only if rows exist. Rows are appended,
        /// so callers clear the grid first.
        /// </summary>
        private void LoadComputerList()
        {
            Cursor = Cursors.WaitCursor;

            this.okButton.Enabled = false;
            ArrayList computerList = RecoveryPointAccessor.GetComputersFromStorageLocation(imageLocationTextBox.Text.Trim());
            // With a null or empty list the cursor is restored and okButton stays disabled from
            // the line above.
            if (computerList == null || computerList.Count == 0)
            {
                UIControl.MsgBox.Show(Resources.NoComputerExist);
                Cursor = Cursors.Default;
                return;
            }

            string localhost;
            foreach (string computer in computerList)
            {
                // The name matching this machine, compared without case, is shown through the
                // LocalHostName format instead; for a machine HOST the row holds LocalHostName
                // formatted with HOST. OnOkClick turns that label back into the machine name.
                if (!string.Equals(computer.ToLower(), Environment.MachineName.ToLower()))
                {
                    this.computerCustomGridViewList.Rows.Add(new string[] { computer });
                    continue;
                }

                localhost = string.Format(Resources.LocalHostName, computer);
                this.computerCustomGridViewList.Rows.Add(new string[] { localhost });
            }

            if (this.computerCustomGridViewList.Rows.Count == 0)
            {
                UIControl.MsgBox.Show(Resources.NoComputerExist);
            }

            Cursor = Cursors.Default;
            this.okButton.Enabled = (this.computerCustomGridViewList.Rows.Count > 0);
        }
        #endregion

        #region event handler

        /// <summary>
        /// The radio label from resources is used as a format string and receives the host name
        /// from Dns. Checking the button raises CheckedChanged, which sets the starting control
        /// state.
        /// </summary>
        private void OnOpenRecoveryPointsDlgLoad(object sender, EventArgs e)
        {
            try
            {
                //Add the host computer name in the lable.
                useLatestRadioButton.Text = string.Format(useLatestRadioButton.Text, Dns.GetHostName());
                useLatestRadioButton.Checked = true;
            }
            catch (Exception ex)
            {
                UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// All three radio buttons share this handler. It can run for the button being unchecked as
        /// well as the one being checked, but each run reads the current Checked values, so the
        /// last run leaves the state of the selected choice.
        /// </summary>
        private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                DisableControlState();

                if (this.useLatestRadioButton.Checked)
                {
                    this.okButton.Enabled = true;
                }

                if (useAlternateRadioButton.Checked)
                {
                    this.systemIndexTextBox.Enabled = true;
                    this.browseSymButton.Enabled = true;
                    this.systemIndexFilenameLabel.Enabled = true;
                    // OK needs a non-empty path ending in sv2i, compared without case; for example
                    // D:\idx.SV2I qualifies. File existence is tested later by
                    // OnSystemIndexTextChanged when the text changes.
                    this.okButton.Enabled = (!string.IsNullOrEmpty(systemIndexTextBox.Text.Trim()))
                        && systemIndexTextBox.Text.Trim().ToLower().EndsWith("sv2i");
                }

                if (useAnotherComputersRadioButton.Checked)
                {
                    this.computerCustomGridViewList.Enabled = true;
                    // The grid can still hold rows from an earlier load, so a selection made then
                    // enables OK right away.
                    this.okButton.Enabled = (computerCustomGridViewList.SelectedRows.Count > 0);
                    this.browseImageLocationButton.Enabled = true;
                    this.imageLocationTextBox.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Re-evaluates OK on every edit of the index path. The &amp;&amp; chain stops at the first
        /// failed test, so File.Exists runs only for text that passes the length, IsValidDirectory
        /// and sv2i tests.
        /// </summary>
        private void OnSystemIndexTextChanged(object sender, EventArgs e)
        {
            try
            {
                this.okButton.Enabled = (systemIndexTextBox.Text.Trim().Length > 0)
                    && IsValidDirectory(this.systemIndexTextBox.Text.Trim())
                    && systemIndexTextBox.Text.ToLower().Trim().EndsWith("sv2i")
                    && System.IO.File.Exists(this.systemIndexTextBox.Text.Trim());
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Pressing Enter loads the computer list straight from the typed location, without the
        /// folder browser. Empty text shows a message, and a UNC path failing IsValidUNCPath stops
        /// before the grid is cleared.
        /// </summary>
        private void OnImageLocationTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    string location = this.imageLocationTextBox.Text.Trim();
                    if (string.IsNullOrEmpty(location))
                    {
                        UIControl.MsgBox.Show(Resources.EmptyLocation);
                        return;
                    }

                    if (location.StartsWith(@"\\") && !IsValidUNCPath(location))
                    {
                        return;
                    }

                    this.computerCustomGridViewList.Rows.Clear();
                    this.LoadComputerList();
                }
            }
            catch (Exception ex)
            {
                UIControl.ErrBox.Show(ex);
            }
        }

        private void OnBrowseButtonClick(object sender, EventArgs e)
        {
            try
            {
                string path = this.systemIndexTextBox.Text.Trim();
                if (path.StartsWith(@"\\") && !IsValidUNCPath(path))
                {
                    return;
                }

                // A file opens the dialog in its folder. For a folder, appending a backslash makes
                // GetDirectoryName return the typed path itself. For example, C:\Backups becomes
                // C:\Backups\ and yields C:\Backups, so the dialog opens in that folder.
                openFileDialog.InitialDirectory = File.Exists(path) ? Path.GetDirectoryName(path) : Path.GetDirectoryName(path + @"\");

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Setting Text raises TextChanged, so OnSystemIndexTextChanged sets okButton
                    // first; the next line then runs and its File.Exists result is the final
                    // state.
                    this.systemIndexTextBox.Text = openFileDialog.FileName;
                    this.okButton.Enabled = System.IO.File.Exists(this.systemIndexTextBox.Text);
                }
            }
            catch (Exception ex)
            {
                UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Each choice is validated before closing; a failed check returns and leaves the dialog
        /// open for another choice. For the latest choice the local machine's points are checked
        /// and IsRecoveryPointExist fills Tag. The alternate choice stores its path with no further
        /// check here.
        /// </summary>
        protected override void OnOkClick(object sender, EventArgs e)
        {
            try
            {
                if (useLatestRadioButton.Checked && !IsRecoveryPointExist(Environment.MachineName))
                {
                    return;
                }

                if (useAlternateRadioButton.Checked)
                {
                    Tag = systemIndexTextBox.Text.Trim();
                }
                else if (useAnotherComputersRadioButton.Checked && computerCustomGridViewList.SelectedRows.Count > 0)
                {
                    // Cells[0] is the computerName column, the grid's only column.
                    string computer = this.computerCustomGridViewList.SelectedRows[0].Cells[0].Value.ToString();
                    // The local row shows the formatted label rather than a plain name. It is
                    // turned back into Environment.MachineName, the name it was listed under,
                    // before the lookup.
                    if (string.Equals(computer.ToLower(), string.Format(Resources.LocalHostName, Environment.MachineName).ToLower()))
                    {
                        computer = Environment.MachineName;
                    }

                    if (!IsRecoveryPointExist(computer))
                    {
                        return;
                    }
                }

                // Reached only after the chosen source passed its check, so Tag is already set
                // when the caller sees DialogResult.OK.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                UIControl.ErrBox.Show(ex);
            }
        }

        private void OnBrowseImageLocationButtonClick(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from the folder browser or the list load are shown in the error box
                // instead of leaving this handler.
                this.SearchComputers();
            }
            catch (Exception ex)
            {
                UIControl.ErrBox.Show(ex);
            }
        }

        #endregion
    }
}
