/*
 * Runs the main restore window: a set of recovery points is loaded into the backup-date list, and
 * the selected one is handed to the restore view for the active tab page (files and folders,
 * Exchange mail or SharePoint). Recovery points come from the command line, the open dialog, the
 * recent-file menu or a storage browser, and every route ends in one of two LoadRecoveryPoints
 * overloads. Selecting a list entry dismounts the previous choice and calls
 * ActivateRestoreViewItem, while the views report progress through StateChangeMessageCallback to
 * the status bar. RTCController flags decide which pages and menu items exist, both at load and on
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using VProObj;
using VProAuto;
using Alvovio.VPro.VProUI;
using RPAM;
using Alvovio.GIR.FilesAndFoldersControl;
using Alvovio.GIR.GIRObjects;
using Alvovio.GIR.MessageObjectProcessor;
using Alvovio.GIR.SharePointControl;
using Alvovio.GIR.UIControl;
using Alvovio.GIR.ExchangeMailControl;
using Alvovio.UI.Controls;


namespace Alvovio.GIR.GranularRestore
{
    public partial class MainForm : Form
    {
        #region Fields

        /// <summary>
        /// Logical ids of the three restore areas. They match the order in which
        /// InitializeComponent adds the pages and the Tag values "0", "1" and "2" on the View menu
        /// items. ActivateRestoreViewItem maps a page to these ids, so its switch still works after
        /// pages are removed and positions shift.
        /// </summary>
        private const int filesAndFolderPosition = 0;
        private const int exchangeMailPosition = 1;
        private const int sharePointPosition = 2;

        /// <summary>
        /// Set by the first Layout event so OnMainFormLayout applies the saved window size only
        /// once, even though resizing raises Layout again.
        /// </summary>
        private bool isLayoutCalled;
        /// <summary>
        /// Recent-file menu bound to recentFileToolStripMenuItem. It is created in OnMainFormLoad,
        /// so it is null until the form has loaded; OnFileNameMenuListClick and
        /// SearchRecoveryPoints depend on that order.
        /// </summary>
        private MruStripMenuInline inlineStripMenu;
        /// <summary>
        /// Command-line arguments, kept until OnMainFormShown, which loads the first one shaped
        /// like a file location.
        /// </summary>
        private string[] args;
        #endregion

        #region Constructor

        /// <summary>
        /// The order matters. The UI culture is set before InitializeComponent so that
        /// ApplyResources picks resources for that culture. Localize runs afterwards so its
        /// resource strings replace the literal tab titles set in InitializeComponent. The
        /// arguments are only stored here and are used once the form is shown.
        /// </summary>
        public MainForm(string[] args)
        {
            SetCulture();
            InitializeComponent();
            Localize();
            BindConsoleIcon();

            this.args = args;
        }

        /// <summary>
        /// Copies the regional-format culture to the UI culture, so a system formatting as de-DE
        /// also gets de-DE UI resources where they exist. If the culture cannot be created, en-US
        /// is used and the error is only logged.
        /// </summary>
        private void SetCulture()
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(CultureInfo.CurrentCulture.Name);
            }
            catch (Exception ex)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                DebugController.OutputDebugInfo(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the same application icon on the shared theme's title bar and on this form.
        /// </summary>
        private void BindConsoleIcon()
        {
            Alvovio.UI.Themes.Enterprise.TitleBarIcon = Alvovio.GIR.GranularRestore.Properties.Resources.App;
            this.Icon = Alvovio.GIR.GranularRestore.Properties.Resources.App;
        }
        #endregion

        #region Message process

        /// <summary>
        /// Standard Windows message number for WM_COPYDATA.
        /// </summary>
        private const int WM_COPYDATA = 74;

        /// <summary>
        /// Brings this window to the front whenever it receives WM_COPYDATA. The message's data is
        /// not read here, and base handling still runs for that message and every other one.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message message)
        {
            if (message.Msg == WM_COPYDATA)
            {
                this.Activate();
            }
            
            // Always call to allow the default behavior to occur.
            base.WndProc(ref message);
        }
        #endregion

        #region Callback Methods

        /// <summary>
        /// Replaces the tab titles and View menu texts with resource strings. The menu texts come
        /// from the HotKeys variants, which are separate resources from the tab titles.
        /// </summary>
        private void Localize()
        {
            // Tab pages                       
            this.filesFoldersButtonTabPage.Title = Alvovio.GIR.GranularRestore.Properties.Resources.FilesAndFolders;
            this.exchangeMailButtonTabPage.Title = Alvovio.GIR.GranularRestore.Properties.Resources.ExchangeMail;
            this.sharePointButtonTabPage.Title= Alvovio.GIR.GranularRestore.Properties.Resources.SharePointDocuments;

            // Set menu item status
            this.filesAndFoldersToolStripMenuItem.Text = Alvovio.GIR.GranularRestore.Properties.Resources.FilesAndFoldersHotKeys;
            this.exchangeMailToolStripMenuItem.Text = Alvovio.GIR.GranularRestore.Properties.Resources.ExchangeMailHotKeys ;
            this.sharePointToolStripMenuItem.Text= Alvovio.GIR.GranularRestore.Properties.Resources.SharePointDocumentsHotKeys;
        }

        /// <summary>
        /// Overload for states that carry no text. For Searching or SearchComplete the format
        /// argument is then an empty string.
        /// </summary>
        private void StateChangeCallback(CurrentState currentState)
        {
            this.StateChangeMessageCallback(currentState, string.Empty);
        }

        /// <summary>
        /// Turns a view's progress state into status-bar tasks. Each finishing state completes the
        /// task text its starting state began, so the two texts must match exactly.
        /// MountingVolumes, RepairingStore, OpeningStore and OpenedStore form a chain in which each
        /// step completes the previous one. States without a case here leave the bar unchanged. The
        /// views receive this method and StateChangeCallback as delegates through SetRecoveryPoint.
        /// </summary>
        private void StateChangeMessageCallback(CurrentState currentState, string msg)
        {
            switch (currentState)
            {
                case CurrentState.MountingVolumes:
                    this.appStatusBar.StartTask(GranularRestore.Properties.Resources.MountingVolumes);
                    break;
                case CurrentState.RepairingStore:
                    this.appStatusBar.TaskComplete(GranularRestore.Properties.Resources.MountingVolumes);
                    this.appStatusBar.StartTask(GranularRestore.Properties.Resources.RepairingStore);
                    break;
                case CurrentState.OpeningStore:
                    this.appStatusBar.TaskComplete(GranularRestore.Properties.Resources.RepairingStore);
                    this.appStatusBar.StartTask(GranularRestore.Properties.Resources.OpeningStore);
                    break;
                case CurrentState.OpenedStore:
                    this.appStatusBar.TaskComplete(GranularRestore.Properties.Resources.OpeningStore);
                    break;
                case CurrentState.Cancelling:
                    this.appStatusBar.StartTask(GranularRestore.Properties.Resources.Cancelling);
                    break;
                case CurrentState.LoadingMailboxList:
                    this.appStatusBar.StartTask(GranularRestore.Properties.Resources.LoadingMailboxes);
                    break;
                case CurrentState.LoadedMailboxList:
                    this.appStatusBar.TaskComplete(GranularRestore.Properties.Resources.LoadingMailboxes);
                    break;
                case CurrentState.LoadingMailboxContent:
                    this.appStatusBar.StartTask(GranularRestore.Properties.Resources.LoadingMessages);
                    break;
                case CurrentState.LoadedMailboxContent:
                    this.appStatusBar.TaskComplete(GranularRestore.Properties.Resources.LoadingMessages);
                    break;
                case CurrentState.LoadingDocument:
                    this.appStatusBar.StartTask(GranularRestore.Properties.Resources.LoadingFile);
                    break;
                case CurrentState.LoadedDocument:
                    this.appStatusBar.TaskComplete(GranularRestore.Properties.Resources.LoadingFile);                    
                    // After a document loads, a warning about saving changes stays on the bar
                    // beside the completed task.
                    this.appStatusBar.DisplayWarning(Alvovio.GIR.GranularRestore.Properties.Resources.SaveChangesWarning);
                    break;
                case CurrentState.LoadingRecoveryPointFolder:
                    this.appStatusBar.StartTask(GranularRestore.Properties.Resources.LoadingRecoveryPointFolder);
                    break;
                case CurrentState.LoadedRecoveryPointFolder:
                    this.appStatusBar.TaskComplete(GranularRestore.Properties.Resources.LoadingRecoveryPointFolder);
                    break;
                case CurrentState.Searching:
                    // Example: msg "Inbox" starts a task whose text is the Searching resource
                    // formatted with "Inbox". SearchComplete must then be reported with the same
                    // msg so that TaskComplete finds the same text.
                    this.appStatusBar.StartTask(string.Format(GranularRestore.Properties.Resources.Searching, msg));
                    break;
                case CurrentState.SearchComplete:
                    this.appStatusBar.TaskComplete(string.Format(GranularRestore.Properties.Resources.Searching, msg));
                    this.appStatusBar.DisplayMessage(Alvovio.GIR.GranularRestore.Properties.Resources.SearchComplete);
                    break;
                // Idle and a failed folder load both wipe the bar, including any unfinished task
                // started earlier.
                case CurrentState.Idle:
                    this.appStatusBar.Clear();
                    break;
                case CurrentState.RecoveryPointFolderLoadFailed:
                    this.appStatusBar.Clear();
                    break;
            }
        }
        #endregion

        #region Private helper methods

        /// <summary>
        /// Keeps the View menu check mark and the bar's visibility in step. OnMainFormFormClosing
        /// saves the visibility back to settings.
        /// </summary>
        private void ShowStatusBar(bool bShow)
        {
            statusBarToolStripMenuItem.Checked = bShow;
            appStatusBar.Visible = bShow;
        }
        
        /// <summary>
        /// Only the foreground changes under high contrast. OnMainFormLoad sets the label's
        /// background just before calling this.
        /// </summary>
        private void HighContrast()
        {
            if (SystemInformation.HighContrast)
            {
                backupDateLabel.ForeColor = Color.White;               
            }
        }
        
        /// <summary>
        /// Called with a page position from the tab switch event or from the backup-date list. Menu
        /// check marks are cleared, then the page found at that position is mapped to its logical
        /// id. Example: with the files page removed, Exchange sits at position 0, but index becomes
        /// exchangeMailPosition (1), so the switch still reaches SetExchangeMailRecoveryPoint. With
        /// no loaded recovery points it returns after updating the check marks.
        /// </summary>
        private void ActivateRestoreViewItem(int index)
        {
            this.filesAndFoldersToolStripMenuItem.Checked = false;
            this.exchangeMailToolStripMenuItem.Checked = false;
            this.sharePointToolStripMenuItem.Checked = false;


            ButtonTabPage page = this.parentButtonTab.Pages[index];
            if (page.Equals(this.filesFoldersButtonTabPage))
            {
                this.filesAndFoldersToolStripMenuItem.Checked = true;
                index = filesAndFolderPosition;
            }
            else if (page.Equals(this.exchangeMailButtonTabPage))
            {
                this.exchangeMailToolStripMenuItem.Checked = true;
                index = exchangeMailPosition;
            }
            else if (page.Equals(this.sharePointButtonTabPage))
            {
                this.sharePointToolStripMenuItem.Checked = true;
                index = sharePointPosition;
            }

            // The view is only ever given the recovery point currently selected in the backup-date
            // list.
            if (this.backupDateComboBox.Items.Count <= 0) return;
            RecoveryPoint recoveryPoint = (RecoveryPoint)this.backupDateComboBox.Items[this.backupDateComboBox.SelectedIndex];

            switch (index)
            {
                case filesAndFolderPosition:
                    SetFilesAndFoldersRecoveryPoint(recoveryPoint);
                    break;

                case exchangeMailPosition:
                    // RunStartupChecks clears isOutlookInstalled when Outlook is missing. In that
                    // case the Exchange view is not given the recovery point, and an error dialog
                    // is shown instead.
                    if (this.isOutlookInstalled)
                    {
                        SetExchangeMailRecoveryPoint(recoveryPoint);
                    }
                    else
                    {
                        ErrorDlg.ShowErrorDlg(ErrorList.OutlookConnectionLost);
                    }
                    break;

                case sharePointPosition:
                    SetSharePointRecoveryPoint(recoveryPoint);
                    break;
            }
        }

        /// <summary>
        /// Passwords entered during the current folder session. CloseRecoveryPointFolder clears
        /// them, so they are never tried against a later folder.
        /// </summary>
        private List<string> passwordList = new List<string>();
        /// <summary>
        /// Passed as the password callback when a RecoveryPointFolder is initialised. Each cached
        /// password is tried first and the first one that verifies is returned, so a second file
        /// protected by the same password needs no prompt. Otherwise the dialog asks. A confirmed
        /// password is cached and returned without being verified here, while a cancelled dialog
        /// returns an empty string and caches nothing.
        /// </summary>
        private string VerifyPasswordForCallback(V2iFile recoveryPoint)
        {
            foreach (string pwd in this.passwordList)
            {
                if (recoveryPoint.VerifyPassword(pwd))
                {
                    return pwd;
                }
            }

            string password = string.Empty;
            PasswordDlg dlg = new PasswordDlg(recoveryPoint);

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                password = dlg.GetPassword();
                this.passwordList.Add(password);
            }

            return password;
        }

        /// <summary>
        /// Starts true; only RunStartupChecks clears it.
        /// </summary>
        private bool isOutlookInstalled = true;

        /// <summary>
        /// Index last handled by OnBackupDateComboBoxSelectedIndexChanged. A value of -1 means
        /// none, so the first selection after a load always counts as a change.
        /// </summary>
        private int lastBackupDateIndex = -1;
        /// <summary>
        /// Tears down the loaded folder. All three views are closed, the selected recovery point is
        /// dismounted, and the list is unbound (OnBackupDateComboBoxDataSourceChanged then empties
        /// it). The selection index and the password cache are also reset. Both loaders call this
        /// before reading a new folder, and it also runs when the form closes and from the Close
        /// menu item.
        /// </summary>
        private void CloseRecoveryPointFolder()
        {
            this.exchangeMailRestoreView.Close();
            this.fileRestoreView.Close();
            this.sharePointRestoreView.Close();

            // Guarded because the list may already be empty, or bound but with nothing selected.
            if (this.backupDateComboBox.Items.Count > 0 && this.backupDateComboBox.SelectedIndex >= 0)
            {
                RecoveryPoint recoveryPoint = (RecoveryPoint)this.backupDateComboBox.Items[this.backupDateComboBox.SelectedIndex];
                recoveryPoint.DismountAll();
            }
                     
            this.backupDateComboBox.DataSource = null;
            this.lastBackupDateIndex = -1;
            this.passwordList.Clear();
        }

        /// <summary>
        /// Only Outlook is checked. A missing Outlook leaves a warning on the status bar and blocks
        /// the Exchange view in ActivateRestoreViewItem.
        /// </summary>
        private void RunStartupChecks()
        {
            // Check if Outlook is installed
            if (!StartupCheckController.IsOutlookInstalled())
            {
                this.appStatusBar.DisplayWarning(Alvovio.GIR.GranularRestore.Properties.Resources.OutlookNotInstalled);
                isOutlookInstalled = false;
            }
        }

        /// <summary>
        /// Handler for a recent-file menu entry. A file that File.Exists cannot see is rejected
        /// with a message when its folder is local. When the folder is a UNC path (starting with
        /// two backslashes), IsValidUNCPath decides instead, and an accepted path is loaded anyway;
        /// LoadRecoveryPoints then reports the file if it is still absent. A loaded entry is first
        /// moved to the top of the list.
        /// </summary>
        private void OnFileNameMenuListClick(int number, String fileName)
        {
            if (!File.Exists(fileName))
            {
                string path = Path.GetDirectoryName(Path.GetFullPath(fileName));
                if (path.StartsWith("\\\\"))
                {
                    if (!UIControlUtil.IsValidUNCPath(path, this.Handle))
                    {
                        return;
                    }
                }
                else
                {
                    string message = string.Format(Alvovio.GIR.GranularRestore.Properties.Resources.FileNotFound, fileName);
                    ErrBox.Show(message);
                    return;
                }
            }

            this.inlineStripMenu.SetMenuAsFirstItem(number);
            LoadRecoveryPoints(fileName);
        }

        /// <summary>
        /// If the recovery point is not set from command line, browse for recovery point
        /// </summary>
        private void SearchRecoveryPoints()
        {
            OpenRecoveryPointsDlg openRecoveryPointsDlg = new OpenRecoveryPointsDlg();
            openRecoveryPointsDlg.StartPosition = FormStartPosition.CenterParent;
            // The dialog returns its choice in Tag. A string is one file path, which is added to
            // the recent list, saved and loaded. An IV2iImageInfo array goes to the array
            // overload. Any other Tag is ignored.
            if (openRecoveryPointsDlg.ShowDialog(this) == DialogResult.OK)
            {
                object tagObject = openRecoveryPointsDlg.Tag;
                if (tagObject is string)
                {
                    this.inlineStripMenu.AddMRUMenuItem(tagObject.ToString());
                    this.inlineStripMenu.SaveToRegistry();
                    // The separator and the recent-file item are shown only when the list holds at
                    // least one entry.
                    fileToolStripSeparator1.Visible = recentFileToolStripMenuItem.Visible =
                        (this.inlineStripMenu.NumEntries == 0) ? false : true;
                    this.LoadRecoveryPoints(tagObject.ToString());
                }
                else if (tagObject is IV2iImageInfo[])
                {
                    this.LoadRecoveryPoints(tagObject as IV2iImageInfo[]);
                }
            }
        }

        /// <summary>
        /// Loads a folder from image descriptions chosen in the open dialog. The status-bar task is
        /// started first, and DoEvents lets it paint before the blocking work begins. Every exit
        /// path restores the default cursor. Failures end in RecoveryPointFolderLoadFailed, which
        /// clears the bar, and success ends in LoadedRecoveryPointFolder, which completes the task.
        /// </summary>
        private void LoadRecoveryPoints(IV2iImageInfo[] recoveryPoints)
        {
            this.Cursor = Cursors.WaitCursor;

            this.StateChangeCallback(CurrentState.LoadingRecoveryPointFolder);
            Application.DoEvents();

            try
            {
                // Close the current recovery point folder.
                CloseRecoveryPointFolder();

                RecoveryPointFolder recoveryPointFolder = new RecoveryPointFolder();
                RecoveryPointFolder.ErrorCode result = RecoveryPointFolder.ErrorCode.NoError;
                // Only the first entry's directory is checked for access. If IsValidUNCPath
                // rejects it, loading stops before the folder is read. Path errors from a
                // malformed FilePath are logged and loading carries on.
                if (recoveryPoints != null && recoveryPoints.Length > 0)
                {
                    try
                    {
                        DebugController.OutputDebugInfo(string.Format("Location is - '{0}'", recoveryPoints[0].FilePath));
                        string fileDirectory = Path.GetDirectoryName(recoveryPoints[0].FilePath);
                        if (UIControlUtil.IsValidUNCPath(fileDirectory, this.Handle))
                        {
                            DebugController.OutputDebugInfo(string.Format("Location '{0}' is accessible.", fileDirectory));
                        }
                        else
                        {
                            DebugController.OutputDebugInfo(string.Format("Location '{0}' is NOT accessible. Stopping further execution.", fileDirectory));
                            this.Cursor = Cursors.Default;
                            this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                            return;
                        }
                    }
                    catch (ArgumentException argumentException)
                    {
                        DebugController.OutputDebugInfo(string.Format("Error - {0}.", argumentException.Message));
                    }
                    catch (PathTooLongException pathTooLongException)
                    {
                        DebugController.OutputDebugInfo(string.Format("Error - {0}.", pathTooLongException.Message));
                    }
                }

                // VerifyPasswordForCallback is invoked from here for protected files.
                result = recoveryPointFolder.Initialize(recoveryPoints, this.VerifyPasswordForCallback);
                if (recoveryPoints.Length > 0)
                {
                    // The first entry's path is remembered globally as the current recovery point
                    // location.
                    GlobalSettings.Instance.RecoveryPointPath = recoveryPoints[0].FilePath;
                }

                
                // BackupInProgress warns the user, while DriveNotReady stops without a message
                // apart from clearing the status bar.
                if (result == RecoveryPointFolder.ErrorCode.BackupInProgress)
                {
                    MsgBox.Show(Alvovio.GIR.GranularRestore.Properties.Resources.BackupInProgress, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.Cursor = Cursors.Default;
                    this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                    return;
                }
                else if (result == RecoveryPointFolder.ErrorCode.DriveNotReady)
                {
                    this.Cursor = Cursors.Default;
                    this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                    return;
                }

                this.Cursor = Cursors.Default;
                // An empty folder is reported but still bound, which leaves the list empty.
                if (recoveryPointFolder.Count == 0)
                {
                    Alvovio.GIR.UIControl.ErrBox.Show(GlobalSettings.Instance.ProductInfo.Name, Alvovio.GIR.GranularRestore.Properties.Resources.NoVersionInfo);
                }

                // Binding the new folder and selecting index 0 lead to
                // OnBackupDateComboBoxSelectedIndexChanged. Because CloseRecoveryPointFolder reset
                // the last index to -1, that handler treats the selection as a change and
                // activates the current view.
                this.backupDateComboBox.DataSource = recoveryPointFolder;
                if (this.backupDateComboBox.Items.Count > 0)
                {
                    this.backupDateComboBox.SelectedIndex = 0;
                } 
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
                this.Cursor = Cursors.Default;
                this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                return;
            }
             
            this.StateChangeCallback(CurrentState.LoadedRecoveryPointFolder);              
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// If the recovery point is set from command line
        /// </summary>
        /// <param name="fileName"></param>
        private void LoadRecoveryPoints(string fileName)
        {
            // String overload, used for the command line, the recent-file menu, the open dialog
            // and the storage browser. It follows the same status, cursor and failure pattern as
            // the array overload.
            this.Cursor = Cursors.WaitCursor;

            this.StateChangeCallback(CurrentState.LoadingRecoveryPointFolder);
            Application.DoEvents();

            try
            {
                // Close the current recovery point folder.
                CloseRecoveryPointFolder();

                // Initialize the Recovery Point Folder with the selected sv2i file                
                RecoveryPointFolder recoveryPointFolder = new RecoveryPointFolder();
                // The sv2i file is initialised and validated before the folder is built from it. A
                // missing or corrupt file shows a message naming that file.
                Sv2iFile sv2iFile = new Sv2iFile(fileName);
                Sv2iFile.ErrorCode result = sv2iFile.Initialize();

                #region Validate the sv2i file
                if (result == Sv2iFile.ErrorCode.FileNotFound)
                {
                    string fileNotFoundMessage = string.Format(Alvovio.GIR.GranularRestore.Properties.Resources.FileNotFound, fileName);
                    Alvovio.GIR.UIControl.ErrBox.Show(GlobalSettings.Instance.ProductInfo.Name, fileNotFoundMessage);
                    this.Cursor = Cursors.Default;
                    this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                    return;
                } 
                else if (result == Sv2iFile.ErrorCode.FileCorruptError)
                {
                    string fileCorruptMessage = string.Format(Alvovio.GIR.GranularRestore.Properties.Resources.FileCorrupt, fileName);
                    Alvovio.GIR.UIControl.ErrBox.Show(GlobalSettings.Instance.ProductInfo.Name, fileCorruptMessage);
                    this.Cursor = Cursors.Default;
                    this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                    return;
                }
                #endregion

                // The path is recorded only once the file has passed validation.
                GlobalSettings.Instance.RecoveryPointPath = fileName;

                #region Check for the visibility of backup date combobox
                // Same outcomes as in the array overload: BackupInProgress warns, and
                // DriveNotReady stops quietly.
                RecoveryPointFolder.ErrorCode folderResult = recoveryPointFolder.Initialize(sv2iFile, this.VerifyPasswordForCallback);
                if (folderResult == RecoveryPointFolder.ErrorCode.BackupInProgress)
                {
                    MsgBox.Show(Alvovio.GIR.GranularRestore.Properties.Resources.BackupInProgress, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.Cursor = Cursors.Default;
                    this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                    return;
                }
                else if (folderResult == RecoveryPointFolder.ErrorCode.DriveNotReady)
                {
                    this.Cursor = Cursors.Default;
                    this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                    return;
                } 
                #endregion

                this.Cursor = Cursors.Default;
                if (recoveryPointFolder.Count == 0)
                {
                    Alvovio.GIR.UIControl.ErrBox.Show(GlobalSettings.Instance.ProductInfo.Name, Alvovio.GIR.GranularRestore.Properties.Resources.NoVersionInfo);
                }

                // As in the array overload, binding and selecting the first entry reach the
                // SelectedIndexChanged handler, which activates the view.
                this.backupDateComboBox.DataSource = recoveryPointFolder;
                if (this.backupDateComboBox.Items.Count > 0)
                {
                    this.backupDateComboBox.SelectedIndex = 0;
                } 
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
                this.Cursor = Cursors.Default;
                this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
                return;
            }
            
            this.StateChangeCallback(CurrentState.LoadedRecoveryPointFolder);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The SharePoint view receives both progress callbacks and the selected recovery point.
        /// </summary>
        private void SetSharePointRecoveryPoint(RecoveryPoint recoveryPoint)
        {
            this.sharePointRestoreView.SetRecoveryPoint(this.StateChangeCallback, this.StateChangeMessageCallback, recoveryPoint);
        }

        /// <summary>
        /// The files view receives the whole bound folder rather than a single recovery point. The
        /// folder's default is first set to the list's selected index.
        /// </summary>
        private void SetFilesAndFoldersRecoveryPoint(RecoveryPoint recoveryPoint)
        {
            RecoveryPointFolder recoveryPointFolder = this.backupDateComboBox.DataSource as RecoveryPointFolder;
            recoveryPointFolder.SetDefaultRecoveryPoint(this.backupDateComboBox.SelectedIndex);
            this.fileRestoreView.SetRecoveryPoint(this.StateChangeCallback, this.StateChangeMessageCallback, recoveryPointFolder);
        }

        /// <summary>
        /// Only the plain state callback is passed. Any result other than OK is reported as
        /// RecoveryPointFolderLoadFailed, which clears the status bar.
        /// </summary>
        private void SetExchangeMailRecoveryPoint(RecoveryPoint recoveryPoint)
        {
            // Set the recovery point to exchange mail view
            if (this.exchangeMailRestoreView.SetRecoveryPoint(this.StateChangeCallback, recoveryPoint) != DialogResult.OK)
            {
                this.StateChangeCallback(CurrentState.RecoveryPointFolderLoadFailed);
            }
        }

        /// <summary>
        /// Applies RTCController permissions at load. The Connect item and each disallowed tab
        /// page, with its View menu item, are removed. The tab saved in settings is then reselected
        /// by position. Example: a saved index of 2 with one page left gives 2 &gt; 1, so index 0
        /// is used. A saved index equal to the page count passes the first check but fails the
        /// second, so the selection is left unchanged.
        /// </summary>
        private void PerformRTCOperation()
        {
            if (!RTCController.AllowDedupe)
            {
                this.fileToolStripMenuItem.DropDownItems.Remove(this.connectToolStripMenuItem);
            }

            // Find Files/Folders restore not allowed in remote manager.
            if (!RTCController.AllowFilesAndFolders)
            {
                this.parentButtonTab.Remove(this.filesFoldersButtonTabPage);
                this.viewToolStripMenuItem.DropDownItems.Remove(this.filesAndFoldersToolStripMenuItem);
            }

            // Exchange mail restore not allowed in remote manager.
            if (!RTCController.AllowExchangeMail)
            {
                this.parentButtonTab.Remove(this.exchangeMailButtonTabPage);
                this.viewToolStripMenuItem.DropDownItems.Remove(this.exchangeMailToolStripMenuItem);
            }

            // SharePoint restore not allowed in remote manager.
            if (!RTCController.AllowSharePoint)
            {
                this.parentButtonTab.Remove(this.sharePointButtonTabPage);
                this.viewToolStripMenuItem.DropDownItems.Remove(this.sharePointToolStripMenuItem);
            }

            // With every area disallowed there is no page to select.
            if (this.parentButtonTab.Pages.Count <= 0)
            {
                return;
            }

            int index = Properties.Settings.Default.UserSelectedTabPageIndex;
            if (index < 0 || index > this.parentButtonTab.Pages.Count)
            {
                index = 0;
            }

            if (this.parentButtonTab.Pages.Count > index)
            {
                this.parentButtonTab.SelectedPage = this.parentButtonTab.Pages[index];
            }
        }
        
        /// <summary>
        /// Reapplies RTCController permissions after reloading them, for F5 and View &gt; Refresh.
        /// The current tab position is saved first so it can be restored after pages change. A
        /// missing or corrupt RTC file closes the form. Unlike in PerformRTCOperation, pages can
        /// come back here. They are reinserted so the order stays files, Exchange, SharePoint in
        /// both the tab strip and the View menu.
        /// </summary>
        private void RefreshRTCOperation()
        {
            Alvovio.GIR.GranularRestore.Properties.Settings.Default.UserSelectedTabPageIndex = this.parentButtonTab.SelectedIndex;
            RTCController.LoadRTC();

            if (RTCController.RTCFileStatus == RTCFileStatus.FileNotFound)
            {
                ErrBox.Show(Alvovio.GIR.GranularRestore.Properties.Resources.RTCNotFound);
                this.Close();
                return;
            }
            else if (RTCController.RTCFileStatus == RTCFileStatus.FileCorrupted)
            {
                ErrBox.Show(Alvovio.GIR.GranularRestore.Properties.Resources.RTCCorrupted);
                this.Close();
                return;
            }

            // Connect is hidden or shown here rather than removed, so it can reappear on a later
            // refresh.
            this.connectToolStripMenuItem.Visible = RTCController.AllowDedupe;

            // Find Files/Folders restore not allowed in remote manager.
            if (!RTCController.AllowFilesAndFolders && this.parentButtonTab.Pages.Contains(this.filesFoldersButtonTabPage))
            {
                this.parentButtonTab.Remove(this.filesFoldersButtonTabPage);
                this.viewToolStripMenuItem.DropDownItems.Remove(this.filesAndFoldersToolStripMenuItem);
            }
            else if (RTCController.AllowFilesAndFolders && !this.parentButtonTab.Pages.Contains(this.filesFoldersButtonTabPage))
            {
                // The files page always goes first. On the View menu, position 2 follows the
                // Versions item and its separator.
                this.parentButtonTab.Add(0, this.filesFoldersButtonTabPage);
                this.viewToolStripMenuItem.DropDownItems.Insert(2, this.filesAndFoldersToolStripMenuItem);
            }

            // Exchange mail restore not allowed in remote manager.
            if (!RTCController.AllowExchangeMail && this.parentButtonTab.Pages.Contains(this.exchangeMailButtonTabPage))
            {
                this.parentButtonTab.Remove(this.exchangeMailButtonTabPage);
                this.viewToolStripMenuItem.DropDownItems.Remove(this.exchangeMailToolStripMenuItem);
            }
            else if (RTCController.AllowExchangeMail && !this.parentButtonTab.Pages.Contains(this.exchangeMailButtonTabPage))
            {
                // Example: with the files page present, Exchange goes to page 1 and menu position
                // 3; without it, to page 0 and menu position 2.
                if (this.parentButtonTab.Pages.Contains(this.filesFoldersButtonTabPage))
                {
                    this.parentButtonTab.Add(1, this.exchangeMailButtonTabPage);
                }
                else
                {
                    this.parentButtonTab.Add(0, this.exchangeMailButtonTabPage);
                }

                if (this.viewToolStripMenuItem.DropDownItems.Contains(this.filesAndFoldersToolStripMenuItem))
                {
                    this.viewToolStripMenuItem.DropDownItems.Insert(3, this.exchangeMailToolStripMenuItem);
                }
                else
                {
                    this.viewToolStripMenuItem.DropDownItems.Insert(2, this.exchangeMailToolStripMenuItem);
                }
            }

            // SharePoint restore not allowed in remote manager.
            if (!RTCController.AllowSharePoint && this.parentButtonTab.Pages.Contains(this.sharePointButtonTabPage))
            {
                this.parentButtonTab.Remove(this.sharePointButtonTabPage);
                this.viewToolStripMenuItem.DropDownItems.Remove(this.sharePointToolStripMenuItem);
            }
            else if (RTCController.AllowSharePoint && !this.parentButtonTab.Pages.Contains(this.sharePointButtonTabPage))
            {
                // SharePoint goes straight after Exchange if that is present, else after the files
                // page, else first. The menu insert follows the same rule.
                if (this.parentButtonTab.Pages.Contains(this.exchangeMailButtonTabPage))
                {
                    this.parentButtonTab.Add(this.parentButtonTab.Pages.IndexOf(this.exchangeMailButtonTabPage)+1, this.sharePointButtonTabPage);
                }
                else if (this.parentButtonTab.Pages.Contains(this.filesFoldersButtonTabPage))
                {
                    this.parentButtonTab.Add(this.parentButtonTab.Pages.IndexOf(this.filesFoldersButtonTabPage) + 1, this.sharePointButtonTabPage);
                }
                else
                {
                    this.parentButtonTab.Add(0, this.sharePointButtonTabPage);
                }

                if (this.viewToolStripMenuItem.DropDownItems.Contains(this.exchangeMailToolStripMenuItem))
                {
                    int index = this.viewToolStripMenuItem.DropDownItems.IndexOf(this.exchangeMailToolStripMenuItem);
                    this.viewToolStripMenuItem.DropDownItems.Insert(index+1, this.sharePointToolStripMenuItem);
                }
                else if (this.viewToolStripMenuItem.DropDownItems.Contains(this.filesAndFoldersToolStripMenuItem))
                {
                    int index = this.viewToolStripMenuItem.DropDownItems.IndexOf(this.filesAndFoldersToolStripMenuItem);
                    this.viewToolStripMenuItem.DropDownItems.Insert(index + 1, this.sharePointToolStripMenuItem);
                }
                else
                {
                    this.viewToolStripMenuItem.DropDownItems.Insert(2, this.sharePointToolStripMenuItem);
                }
            }

            if (this.parentButtonTab.Pages.Count <= 0)
            {
                return;
            }

            // Restores the position saved at the top of this method, with the same range handling
            // as PerformRTCOperation. If pages were added or removed before that position, it may
            // now point at a different page.
            int selIndex = Alvovio.GIR.GranularRestore.Properties.Settings.Default.UserSelectedTabPageIndex;
            if (selIndex < 0 || selIndex > this.parentButtonTab.Pages.Count)
            {
                selIndex = 0;
            }

            if (this.parentButtonTab.Pages.Count > selIndex)
            {
                this.parentButtonTab.SelectedPage = this.parentButtonTab.Pages[selIndex];
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Startup wiring once the form has a handle. In order, it sets the title, Live Update
        /// visibility, the window property, the remote configuration, label alignment, the status
        /// bar, the recent-file menu, high contrast and the RTC permissions. Reading user settings
        /// can throw ConfigurationErrorsException when the saved user configuration is damaged, and
        /// that case is handled separately below.
        /// </summary>
        private void OnMainFormLoad(object sender, EventArgs e)
        {
            try
            {
                this.Text = GlobalSettings.Instance.ProductInfo.Description;
                this.backupDateLabel.BackColor = ColorTranslator.FromHtml("#E5E1E0");

                try
                {
                    // Any failure while asking about Live Update just hides the menu item.
                    runLiveUpdateToolStripMenuItem.Visible = LiveUpdate.IsLiveUpdateInstalled;
                }
                catch
                {
                    runLiveUpdateToolStripMenuItem.Visible = false;
                }

                Win32NativeManager.SetProp(this.Handle, (int)this.Handle);
                RemoteCallback.CreateRemoteConfiguration();

                ControlAligner aligner = new ControlAligner();
                aligner.AddControls(this.backupDateLabel, this.backupDateComboBox);
                aligner.LayoutColumn2();

                // The saved visibility is applied through ShowStatusBar so the menu check mark
                // matches it.
                this.ShowStatusBar(Alvovio.GIR.GranularRestore.Properties.Settings.Default.StatusBarVisible);

                // The recent-file list is stored per executable name. Example: an entry assembly
                // "Tool.exe" uses SOFTWARE\Alvovio\Tool\Recent File List.
                string keyName = @"SOFTWARE\Alvovio\" + Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location) + @"\Recent File List";
                this.inlineStripMenu = new MruStripMenuInline(this.recentFileToolStripMenuItem, new UIControl.MruStripMenu.ClickedHandler(this.OnFileNameMenuListClick), keyName);
                fileToolStripSeparator1.Visible = recentFileToolStripMenuItem.Visible = (this.inlineStripMenu.NumEntries == 0) ? false : true;
                
                this.HighContrast();

                this.PerformRTCOperation();
            }
            catch (ConfigurationErrorsException ex)
            {
                string fileName = string.Empty;
                ConfigurationErrorsException configExceptionInner = ex.InnerException as ConfigurationErrorsException;
                if (configExceptionInner != null)
                {
                    fileName = configExceptionInner.Filename;
                }
                else
                {
                    fileName = ex.Filename;
                }

                if (MessageBox.Show(Alvovio.GIR.GranularRestore.Properties.Resources.UserConfigFileCorrupted, this.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                    Alvovio.GIR.GranularRestore.Properties.Settings.Default.Reload();
                }
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnMainFormShown(object sender, EventArgs e)
        {
            try
            {                
                this.RunStartupChecks();

                if (RTCController.RTCFileStatus == RTCFileStatus.FileNotFound)
                {
                    ErrBox.Show(Alvovio.GIR.GranularRestore.Properties.Resources.RTCNotFound);
                    this.Close();
                    return;
                }
                else if (RTCController.RTCFileStatus == RTCFileStatus.FileCorrupted)
                {
                    ErrBox.Show(Alvovio.GIR.GranularRestore.Properties.Resources.RTCCorrupted);
                    this.Close();
                    return;
                }

                // Check if the recovery point is set from command line      
                if (args == null || args.Length == 0)
                {
                    // No recovery point set from comman prompt so browse for recovery point
                    this.SearchRecoveryPoints();
                }
                else
                {
                    // Accepts a drive letter with colon, or a leading backslash, followed either
                    // by a single backslash or by one or more backslash-led segments that avoid /
                    // : * ? < > " and |. Example: C:\Backups\img.sv2i and \\server\share\img.sv2i
                    // match, while -silent or a bare C: do not.
                    Regex regRecoveryPoint = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$");

                    for (int argsCount = 0; argsCount < args.Length; argsCount++)
                    {
                        // Arguments may also be options for the UI, so load only the first one that looks like a file location.
                        if (regRecoveryPoint.IsMatch(args.GetValue(argsCount).ToString()))
                        {
                            this.LoadRecoveryPoints(args.GetValue(argsCount).ToString());
                            break;
                        }
                    }
                }
            }
            catch (System.SystemException systemException)
            {
                DebugController.OutputDebugInfo("MainForm.OnMainFormShown System Exception: " + systemException.Message);
                throw;
            }
            catch (Exception exception)
            {
                DebugController.OutputDebugInfo("MainForm.OnMainFormShown Exception: " + exception.Message);
                Alvovio.GIR.UIControl.ErrBox.Show(exception);
            }
        }

        /// <summary>
        /// Handles only the first Layout event. The flag is set before Size changes because
        /// resizing raises Layout again. The saved size comes from user settings, so a damaged
        /// configuration is handled the same way as in OnMainFormLoad.
        /// </summary>
        private void OnMainFormLayout(object sender, LayoutEventArgs e)
        {
            try
            {
                if (this.isLayoutCalled)
                {
                    return;
                }
                this.isLayoutCalled = true;

                #region Load the user configuration
                this.Activate();
                this.Size = Alvovio.GIR.GranularRestore.Properties.Settings.Default.AppSize;
                #endregion
            }
            catch (ConfigurationErrorsException ex)
            {
                string fileName = string.Empty;
                ConfigurationErrorsException configExceptionInner = ex.InnerException as ConfigurationErrorsException;
                if (configExceptionInner != null)
                {
                    fileName = configExceptionInner.Filename;
                }
                else
                {
                    fileName = ex.Filename;
                }

                if (MessageBox.Show(Alvovio.GIR.GranularRestore.Properties.Resources.UserConfigFileCorrupted, this.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                    Alvovio.GIR.GranularRestore.Properties.Settings.Default.Reload();
                }
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Closes the folder and removes the temporary directory, and lets the user cancel if files
        /// there are still open. The folder is already closed by then, so a cancelled close leaves
        /// the window open with nothing loaded. Window size, status-bar visibility and the selected
        /// tab are saved whether or not the close goes ahead.
        /// </summary>
        private void OnMainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.CloseRecoveryPointFolder();

                if (!GlobalSettings.Instance.RemoveTemporaryDirectory())
                {
                    string message = string.Format(Alvovio.GIR.GranularRestore.Properties.Resources.OpenFilesFound, GlobalSettings.Instance.TemporaryDirectory);
                    DialogResult result = MsgBox.Show(message, null, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }

                // Update the user configurations
                Alvovio.GIR.GranularRestore.Properties.Settings.Default.StatusBarVisible = this.appStatusBar.Visible;
                Alvovio.GIR.GranularRestore.Properties.Settings.Default.AppSize = this.Size;
                Alvovio.GIR.GranularRestore.Properties.Settings.Default.UserSelectedTabPageIndex = this.parentButtonTab.SelectedIndex;
                Alvovio.GIR.GranularRestore.Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// KeyPreview is on, so F5 reaches this handler even while a child control has focus, and
        /// it acts like View &gt; Refresh.
        /// </summary>
        private void OnMainFormKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F5)
                {
                    this.RefreshRTCOperation();
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }
        #endregion

        #region Menu Item Events

        /// <summary>
        /// Close is offered only while the backup-date list holds entries.
        /// </summary>
        private void OnFileToolStripMenuItemDropDownOpening(object sender, EventArgs e)
        {
            try
            {
                this.closeToolStripMenuItem.Enabled = (this.backupDateComboBox.Items.Count > 0) ? true : false;
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Same exception split as OnMainFormShown: system exceptions are logged and rethrown.
        /// </summary>
        private void OnOpenToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.SearchRecoveryPoints();
            }
            catch (System.SystemException systemException)
            {
                DebugController.OutputDebugInfo("MainForm.OnOpenToolStripMenuItemClick system exception: " + systemException.Message);
                throw;
            }
            catch (Exception exception)
            {
                DebugController.OutputDebugInfo("MainForm.OnMainFormShown Exception: " + exception.Message);
                Alvovio.GIR.UIControl.ErrBox.Show(exception);
            }
        }

        /// <summary>
        /// Connects to the local computer and opens a storage browser for sv2i files. The loop
        /// polls IsConnected every 100 ms up to 200 times (about 20 seconds), pumping messages so
        /// the window keeps responding. The browser opens whether or not the connection came up.
        /// The chosen location's Name is loaded as a file path.
        /// </summary>
        private void OnConnectToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                // Connect to the local computer
                string computerName = ManagedComputers.GetManagedComputers().LocalComputer.Name;

                VProConnection vproConnection = new VProConnection(new ProtectorAutoClass(), computerName);
                vproConnection.ConnectComputer();
                for (int i = 0; i < 200; i++)
                {
                    if (vproConnection.IsConnected)
                        break;
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }

                DlgOpenStorageFileBrowser dlgBrowseDir = new DlgOpenStorageFileBrowser(vproConnection, null, null, Alvovio.GIR.GranularRestore.Properties.Resources.BROWSE_SV2I_FILE_FILTER);

                dlgBrowseDir.Icon = this.Icon;
                if (dlgBrowseDir.ShowDialog(this) == DialogResult.OK)
                {
                    IOstLocation ostLocation = dlgBrowseDir.ImageLocation as IOstLocation;
                    this.LoadRecoveryPoints(ostLocation.Name);
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Unloads the folder; the tab pages and menus stay as they are.
        /// </summary>
        private void OnCloseToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.CloseRecoveryPointFolder();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnExitToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Refreshes the Task menu items for the selected page before the menu opens. On the files
        /// and SharePoint pages, Properties and Open follow whether a file is selected, Restore
        /// follows whether any file is checked, and the mail tasks are disabled. On the mail page
        /// the file tasks are disabled.
        /// </summary>
        private void OnTaskToolStripMenuItemDropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // Runs for every page, before the per-page checks.
                this.exchangeMailRestoreView.EnableToolStripMenuItems();
                // The selected page, not its position, names the area: positions shift when
                // licence rules remove pages.
                if (this.parentButtonTab.SelectedPage == this.filesFoldersButtonTabPage)
                {
                    this.propertiesToolStripMenuItem.Enabled = this.fileRestoreView.IsFileSelected;
                    this.openFileToolStripMenuItem.Enabled = this.fileRestoreView.IsFileSelected;
                    this.restoreFilesToolStripMenuItem.Enabled = this.fileRestoreView.IsFileChecked;

                    // Exchange tasks
                    this.recoverMailToolStripMenuItem.Enabled = false;
                    this.viewInOutlookToolStripMenuItem.Enabled = false;
                    this.forwardToolStripMenuItem.Enabled = false;
                }
                else if (this.parentButtonTab.SelectedPage == this.sharePointButtonTabPage)
                {
                    this.propertiesToolStripMenuItem.Enabled = this.sharePointRestoreView.IsFileSelected;
                    this.openFileToolStripMenuItem.Enabled = this.sharePointRestoreView.IsFileSelected;
                    this.restoreFilesToolStripMenuItem.Enabled = this.sharePointRestoreView.IsFileChecked;

                    // Exchange tasks
                    this.recoverMailToolStripMenuItem.Enabled = false;
                    this.viewInOutlookToolStripMenuItem.Enabled = false;
                    this.forwardToolStripMenuItem.Enabled = false;
                }
                else if (this.parentButtonTab.SelectedPage == this.exchangeMailButtonTabPage)
                {
                    // View in Outlook and Forward follow the enabled state of the third item under
                    // the mail view's first toolbar button. Each also needs its worker thread to
                    // be idle and a license that LicenseController does not report as Trial.
                    // Recover mail follows that first button itself.
                    bool isTrial = (LicenseController.GetBESRLicense() == BESRLicense.Trial);
                    ToolStripDropDownButton recoverMailDropDownButton = (ToolStripDropDownButton)this.exchangeMailRestoreView.exchangeMailRestoreToolStrip.Items[0];
                    this.viewInOutlookToolStripMenuItem.Enabled = recoverMailDropDownButton.DropDownItems[2].Enabled &&
                        (!this.exchangeMailRestoreView.IsOpenMessagesThreadBusy() && !isTrial);
                    this.forwardToolStripMenuItem.Enabled = recoverMailDropDownButton.DropDownItems[2].Enabled &&
                        (!this.exchangeMailRestoreView.IsForwardMessagesThreadBusy() && !isTrial);
                    this.propertiesToolStripMenuItem.Enabled = false;
                    this.openFileToolStripMenuItem.Enabled = false;
                    this.restoreFilesToolStripMenuItem.Enabled = false;
                    this.recoverMailToolStripMenuItem.Enabled = recoverMailDropDownButton.Enabled;
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Acts on the files or SharePoint view, depending on the selected page; on the mail page
        /// nothing happens. Open and Properties below dispatch the same way.
        /// </summary>
        private void OnRestoreFilesToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                if (this.parentButtonTab.SelectedPage.Equals(this.filesFoldersButtonTabPage))
                {
                    this.fileRestoreView.RestoreFiles();
                }
                else if (this.parentButtonTab.SelectedPage.Equals(this.sharePointButtonTabPage))
                {
                    this.sharePointRestoreView.RestoreFiles();
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnOpenFileToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                if (this.parentButtonTab.SelectedPage.Equals(this.filesFoldersButtonTabPage))
                {
                    this.fileRestoreView.OpenFile();
                }
                else if (this.parentButtonTab.SelectedPage.Equals(this.sharePointButtonTabPage))
                {
                    this.sharePointRestoreView.OpenFile();
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnPropertiesToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                if (this.parentButtonTab.SelectedPage.Equals(this.filesFoldersButtonTabPage))
                {
                    this.fileRestoreView.DisplayFileProperties();
                }
                else if (this.parentButtonTab.SelectedPage.Equals(this.sharePointButtonTabPage))
                {
                    this.sharePointRestoreView.DisplayFileProperties();
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnRecoverMailToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.exchangeMailRestoreView.RecoverEmail();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnViewInOutlookToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.exchangeMailRestoreView.ViewMessageInOutlook();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnForwardToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.exchangeMailRestoreView.ForwardMessages();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Versions is available only on the files page, and only when that view allows it. The
        /// deleted-messages and reading-pane items are available only on the mail page.
        /// </summary>
        private void OnViewToolStripMenuItemDropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // Enable/Disable version tool strip menu item
                if (this.parentButtonTab.SelectedPage.Equals(this.filesFoldersButtonTabPage))
                {
                    this.versionsToolStripMenuItem.Enabled = this.fileRestoreView.IsVersionEnabled;
                }
                else
                {
                    this.versionsToolStripMenuItem.Enabled = false;
                }

                // Enable/Disable deleted mail messages tool strip menu item
                this.deletedMessagesToolStripMenuItem.Enabled = this.parentButtonTab.SelectedPage.Equals(this.exchangeMailButtonTabPage);

                // Enable Reading Pane
                this.readingPaneToolStripMenuItem.Enabled = this.parentButtonTab.SelectedPage.Equals(this.exchangeMailButtonTabPage);
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnVersionsToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.fileRestoreView.ShowVersionsDlg();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// When present, the files page is always at position 0: PerformRTCOperation only removes
        /// pages, and RefreshRTCOperation reinserts this one first.
        /// </summary>
        private void OnFilesAndFoldersToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                if (this.parentButtonTab.SelectedPage != this.parentButtonTab.Pages[0])
                {
                    this.parentButtonTab.SelectedPage = this.parentButtonTab.Pages[0];
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// The page position is derived from the View menu, because its items are added and removed
        /// together with the pages. Exchange sits at 1 when the files item exists, else at 0.
        /// </summary>
        private void OnExchangeMailToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                int index = 0;
                if (this.viewToolStripMenuItem.DropDownItems.Contains(this.filesAndFoldersToolStripMenuItem))
                {
                    index = 1;
                }

                if (this.parentButtonTab.SelectedPage != this.parentButtonTab.Pages[index])
                {
                    this.parentButtonTab.SelectedPage = this.parentButtonTab.Pages[index];
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Example: with both the files and Exchange items present, SharePoint is at 2; with only
        /// one of them, at 1; with neither, at 0.
        /// </summary>
        private void OnSharePointToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                int index = 0;
                if (this.viewToolStripMenuItem.DropDownItems.Contains(this.exchangeMailToolStripMenuItem))
                {
                    if (this.viewToolStripMenuItem.DropDownItems.Contains(this.filesAndFoldersToolStripMenuItem))
                    {
                        index = 2;
                    }
                    else
                    {
                        index = 1;
                    }
                }
                else if (this.viewToolStripMenuItem.DropDownItems.Contains(this.filesAndFoldersToolStripMenuItem))
                {
                    index = 1;
                }

                if (this.parentButtonTab.SelectedPage != this.parentButtonTab.Pages[index])
                {
                    this.parentButtonTab.SelectedPage = this.parentButtonTab.Pages[index];
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// The new check state is the inverse of the view's current setting and is then pushed to
        /// the view, so the menu and the view end up agreeing.
        /// </summary>
        private void OnDeletedMessagesToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.deletedMessagesToolStripMenuItem.Checked = !this.exchangeMailRestoreView.ShowDeletedMessages;
                this.exchangeMailRestoreView.ShowDeletedMessages = this.deletedMessagesToolStripMenuItem.Checked;
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// The check mark means the pane is shown, so the view receives its inverse.
        /// InitializeComponent starts them as checked and not hidden.
        /// </summary>
        private void OnReadingPaneToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.readingPaneToolStripMenuItem.Checked = !this.readingPaneToolStripMenuItem.Checked;
                this.exchangeMailRestoreView.HideReadingPane = !this.readingPaneToolStripMenuItem.Checked;
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }
        
        private void OnStatusBarToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.ShowStatusBar(!appStatusBar.Visible);
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnRefreshToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                this.RefreshRTCOperation();
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Opens a fixed help topic.
        /// </summary>
        private void OnHelpSupportToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                ProtectorUtils.DisplayHelp("ch16.htm");
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Process.Start on the resource string opens it with the shell's default handler.
        /// </summary>
        private void OnOnlineToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Alvovio.GIR.GranularRestore.Properties.Resources.AlvovioCorportaionOnlineUrl);
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        private void OnGROOnlineToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Alvovio.GIR.GranularRestore.Properties.Resources.GROOnlineUrl);
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// A false return and an exception get different messages: launch failed versus Live Update
        /// not found.
        /// </summary>
        private void OnRunLiveUpdateToolStripMenuItemClick(object sender, EventArgs e)
        {
            try
            {
                if (!LiveUpdate.LaunchLiveUpdateApplication())
                {
                    ErrBox.Show(GlobalSettings.Instance.ProductInfo.Name, Alvovio.GIR.GranularRestore.Properties.Resources.LiveUpdateFailed);
                }
            }
            catch
            {
                ErrBox.Show(GlobalSettings.Instance.ProductInfo.Name, Alvovio.GIR.GranularRestore.Properties.Resources.LiveUpdateNotFound);
            }
        }

        private void OnAboutToolStripMenuItemClick(object sender, EventArgs e)
        {
            try 
            {
                AboutDlg aboutDlg = new AboutDlg();
                aboutDlg.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }
        #endregion

        #region Other controls events

        /// <summary>
        /// Each tab switch hands the new page position to ActivateRestoreViewItem, which gives that
        /// page's view the selected recovery point.
        /// </summary>
        private void OnButtonTabAfterSwitchPages(object sender, ButtonTab.AfterSwitchPagesEventArgs e)
        {
            try
            {
                this.ActivateRestoreViewItem(e.NewIndex);
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Only the unbinding done by CloseRecoveryPointFolder is acted on. Items is emptied so
        /// that the count checks in the File menu and in ActivateRestoreViewItem see zero.
        /// </summary>
        private void OnBackupDateComboBoxDataSourceChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.backupDateComboBox.DataSource == null)
                {
                    this.backupDateComboBox.Items.Clear();
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Ignored while unbound, when the index is unchanged or when nothing is selected. On a
        /// real change, every recovery point in the folder is deselected and dismounted, the new
        /// index is recorded, and each file of the new choice on a UNC share is checked. If one
        /// fails, only the files view is closed and no view is activated. Because the index is
        /// already recorded, reselecting the same entry does not run this again.
        /// </summary>
        private void OnBackupDateComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox comboBox = (ComboBox)sender;
                if (comboBox.DataSource != null)
                {
                    //Dismount the file if it has changed
                    if (comboBox.SelectedIndex != this.lastBackupDateIndex && comboBox.SelectedIndex >= 0)
                    {
                        RecoveryPointFolder recoveryPointFolder = comboBox.DataSource as RecoveryPointFolder;
                        foreach (RecoveryPoint recoveryPoint in recoveryPointFolder)
                        {
                            if (recoveryPoint != null)
                            {
                                recoveryPoint.IsSelected = false;
                                recoveryPoint.DismountAll();
                            }
                        }

                        this.lastBackupDateIndex = comboBox.SelectedIndex;

                        RecoveryPoint recoveryPointTemp = (RecoveryPoint)recoveryPointFolder[comboBox.SelectedIndex];
                        foreach (V2iFile recoveryPoint in recoveryPointTemp.V2iFileList)
                        {
                            string path = Path.GetDirectoryName(Path.GetFullPath(recoveryPoint.Name));
                            if (path.StartsWith("\\\\"))
                            {
                                if (!UIControlUtil.IsValidUNCPath(path, this.Handle))
                                {
                                    fileRestoreView.Close();

                                    return;
                                }
                            }
                        }

                        // Uses the selected tab's position so the active area gets the newly
                        // chosen recovery point.
                        this.ActivateRestoreViewItem(this.parentButtonTab.SelectedIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                Alvovio.GIR.UIControl.ErrBox.Show(ex);
            }
        }
        #endregion
    }
}
