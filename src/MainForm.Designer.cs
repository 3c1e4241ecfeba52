using System.Windows.Forms;
using System.Drawing;
using Alvovio.GIR.UIControl;
using Alvovio.GIR.FilesAndFoldersControl;
using Alvovio.GIR.SharePointControl;
using Alvovio.GIR.ExchangeMailControl;
using Alvovio.UI.Controls;

namespace Alvovio.GIR.GranularRestore
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;
        
        MenuStatusStrip menuStatusStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripSeparator fileToolStripSeparator1;
        private ToolStripMenuItem recentFileToolStripMenuItem;
        private ToolStripSeparator fileToolStripSeparator2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem taskToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpAndSupportToolStripMenuItem;
        private ToolStripSeparator helpToolStripSeparator1;
        private ToolStripMenuItem groOnlineToolStripMenuItem;
        private ToolStripMenuItem alvovioOnlineToolStripMenuItem;
        private ToolStripSeparator helpToolStripSeparator;
        private ToolStripMenuItem aboutStripMenuItem;

        private AppStatusBar appStatusBar;
        private ToolStripMenuItem statusBarToolStripMenuItem;
        private ToolStripMenuItem deletedMessagesToolStripMenuItem;
        private ToolStripMenuItem readingPaneToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem recoverMailToolStripMenuItem;
        private ToolStripMenuItem viewInOutlookToolStripMenuItem;
        private ToolStripMenuItem forwardToolStripMenuItem;
        private ToolStripMenuItem versionsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem restoreFilesToolStripMenuItem;
        private ToolStripMenuItem openFileToolStripMenuItem;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparatorRefresh;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem filesAndFoldersToolStripMenuItem;
        private ToolStripMenuItem exchangeMailToolStripMenuItem;
        private ToolStripMenuItem sharePointToolStripMenuItem;
        private ToolStripSeparator deletedMailMessagesToolStripSeparator;
        private ComboBox backupDateComboBox;
        private Label backupDateLabel;
        private ButtonTab parentButtonTab;
        private ButtonTabPage filesFoldersButtonTabPage;
        private FileRestoreView fileRestoreView;
        private ButtonTabPage sharePointButtonTabPage;
        private SharePointRestoreView sharePointRestoreView;
        private ButtonTabPage exchangeMailButtonTabPage;
        private ExchangeMailRestoreView exchangeMailRestoreView;
        private ToolStripMenuItem runLiveUpdateToolStripMenuItem;
        private ToolStripMenuItem connectToolStripMenuItem;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStatusStrip = new Alvovio.UI.Controls.MenuStatusStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.recentFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.filesAndFoldersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exchangeMailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sharePointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deletedMailMessagesToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.deletedMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readingPaneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorRefresh = new System.Windows.Forms.ToolStripSeparator();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.recoverMailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewInOutlookToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpAndSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.alvovioOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groOnlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.runLiveUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.appStatusBar = new Alvovio.GIR.UIControl.AppStatusBar();
            this.backupDateComboBox = new System.Windows.Forms.ComboBox();
            this.backupDateLabel = new System.Windows.Forms.Label();
            this.parentButtonTab = new Alvovio.GIR.UIControl.ButtonTab();
            this.filesFoldersButtonTabPage = new Alvovio.GIR.UIControl.ButtonTabPage();
            this.fileRestoreView = new Alvovio.GIR.FilesAndFoldersControl.FileRestoreView();
            this.sharePointButtonTabPage = new Alvovio.GIR.UIControl.ButtonTabPage();
            this.sharePointRestoreView = new Alvovio.GIR.SharePointControl.SharePointRestoreView();
            this.exchangeMailButtonTabPage = new Alvovio.GIR.UIControl.ButtonTabPage();
            this.exchangeMailRestoreView = new Alvovio.GIR.ExchangeMailControl.ExchangeMailRestoreView();
            this.menuStatusStrip.SuspendLayout();
            this.parentButtonTab.SuspendLayout();
            this.filesFoldersButtonTabPage.SuspendLayout();
            this.sharePointButtonTabPage.SuspendLayout();
            this.exchangeMailButtonTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStatusStrip
            // 
            resources.ApplyResources(this.menuStatusStrip, "menuStatusStrip");
            this.menuStatusStrip.HideItemsDirection = Alvovio.UI.Controls.MenuStatusStrip.HideItemsDirectionStyle.RightToLeft;
            this.menuStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.taskToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStatusStrip.Name = "menuStatusStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.connectToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.fileToolStripSeparator1,
            this.recentFileToolStripMenuItem,
            this.fileToolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.DropDownOpening += new System.EventHandler(this.OnFileToolStripMenuItemDropDownOpening);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OnOpenToolStripMenuItemClick);
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            resources.ApplyResources(this.connectToolStripMenuItem, "connectToolStripMenuItem");
            this.connectToolStripMenuItem.Click += new System.EventHandler(this.OnConnectToolStripMenuItemClick);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.OnCloseToolStripMenuItemClick);
            // 
            // fileToolStripSeparator1
            // 
            this.fileToolStripSeparator1.Name = "fileToolStripSeparator1";
            resources.ApplyResources(this.fileToolStripSeparator1, "fileToolStripSeparator1");
            // 
            // recentFileToolStripMenuItem
            // 
            this.recentFileToolStripMenuItem.Name = "recentFileToolStripMenuItem";
            resources.ApplyResources(this.recentFileToolStripMenuItem, "recentFileToolStripMenuItem");
            // 
            // fileToolStripSeparator2
            // 
            this.fileToolStripSeparator2.Name = "fileToolStripSeparator2";
            resources.ApplyResources(this.fileToolStripSeparator2, "fileToolStripSeparator2");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.OnExitToolStripMenuItemClick);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.versionsToolStripMenuItem,
            this.toolStripSeparator6,
            this.filesAndFoldersToolStripMenuItem,
            this.exchangeMailToolStripMenuItem,
            this.sharePointToolStripMenuItem,
            this.deletedMailMessagesToolStripSeparator,
            this.deletedMessagesToolStripMenuItem,
            this.readingPaneToolStripMenuItem,
            this.toolStripSeparator5,
            this.statusBarToolStripMenuItem,
            this.toolStripSeparatorRefresh,
            this.refreshToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.OnViewToolStripMenuItemDropDownOpening);
            // 
            // versionsToolStripMenuItem
            // 
            this.versionsToolStripMenuItem.Name = "versionsToolStripMenuItem";
            resources.ApplyResources(this.versionsToolStripMenuItem, "versionsToolStripMenuItem");
            this.versionsToolStripMenuItem.Click += new System.EventHandler(this.OnVersionsToolStripMenuItemClick);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // filesAndFoldersToolStripMenuItem
            // 
            this.filesAndFoldersToolStripMenuItem.Name = "filesAndFoldersToolStripMenuItem";
            resources.ApplyResources(this.filesAndFoldersToolStripMenuItem, "filesAndFoldersToolStripMenuItem");
            this.filesAndFoldersToolStripMenuItem.Tag = "0";
            this.filesAndFoldersToolStripMenuItem.Click += new System.EventHandler(this.OnFilesAndFoldersToolStripMenuItemClick);
            // 
            // exchangeMailToolStripMenuItem
            // 
            this.exchangeMailToolStripMenuItem.Name = "exchangeMailToolStripMenuItem";
            resources.ApplyResources(this.exchangeMailToolStripMenuItem, "exchangeMailToolStripMenuItem");
            this.exchangeMailToolStripMenuItem.Tag = "1";
            this.exchangeMailToolStripMenuItem.Click += new System.EventHandler(this.OnExchangeMailToolStripMenuItemClick);
            // 
            // sharePointToolStripMenuItem
            // 
            this.sharePointToolStripMenuItem.Name = "sharePointToolStripMenuItem";
            resources.ApplyResources(this.sharePointToolStripMenuItem, "sharePointToolStripMenuItem");
            this.sharePointToolStripMenuItem.Tag = "2";
            this.sharePointToolStripMenuItem.Click += new System.EventHandler(this.OnSharePointToolStripMenuItemClick);
            // 
            // deletedMailMessagesToolStripSeparator
            // 
            this.deletedMailMessagesToolStripSeparator.Name = "deletedMailMessagesToolStripSeparator";
            resources.ApplyResources(this.deletedMailMessagesToolStripSeparator, "deletedMailMessagesToolStripSeparator");
            // 
            // deletedMessagesToolStripMenuItem
            // 
            this.deletedMessagesToolStripMenuItem.Name = "deletedMessagesToolStripMenuItem";
            resources.ApplyResources(this.deletedMessagesToolStripMenuItem, "deletedMessagesToolStripMenuItem");
            this.deletedMessagesToolStripMenuItem.Click += new System.EventHandler(this.OnDeletedMessagesToolStripMenuItemClick);
            // 
            // readingPaneToolStripMenuItem
            // 
            this.readingPaneToolStripMenuItem.Checked = true;
            this.readingPaneToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.readingPaneToolStripMenuItem.Name = "readingPaneToolStripMenuItem";
            resources.ApplyResources(this.readingPaneToolStripMenuItem, "readingPaneToolStripMenuItem");
            this.readingPaneToolStripMenuItem.Click += new System.EventHandler(this.OnReadingPaneToolStripMenuItemClick);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // statusBarToolStripMenuItem
            // 
            this.statusBarToolStripMenuItem.Checked = true;
            this.statusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            resources.ApplyResources(this.statusBarToolStripMenuItem, "statusBarToolStripMenuItem");
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.OnStatusBarToolStripMenuItemClick);
            // 
            // toolStripSeparatorRefresh
            // 
            this.toolStripSeparatorRefresh.Name = "toolStripSeparatorRefresh";
            resources.ApplyResources(this.toolStripSeparatorRefresh, "toolStripSeparatorRefresh");
            // 
            // refreshToolStripMenuItem
            // 
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.OnRefreshToolStripMenuItemClick);
            // 
            // taskToolStripMenuItem
            // 
            this.taskToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restoreFilesToolStripMenuItem,
            this.openFileToolStripMenuItem,
            this.propertiesToolStripMenuItem,
            this.toolStripSeparator7,
            this.recoverMailToolStripMenuItem,
            this.viewInOutlookToolStripMenuItem,
            this.forwardToolStripMenuItem});
            this.taskToolStripMenuItem.Name = "taskToolStripMenuItem";
            resources.ApplyResources(this.taskToolStripMenuItem, "taskToolStripMenuItem");
            this.taskToolStripMenuItem.DropDownOpening += new System.EventHandler(this.OnTaskToolStripMenuItemDropDownOpening);
            // 
            // restoreFilesToolStripMenuItem
            // 
            this.restoreFilesToolStripMenuItem.Name = "restoreFilesToolStripMenuItem";
            resources.ApplyResources(this.restoreFilesToolStripMenuItem, "restoreFilesToolStripMenuItem");
            this.restoreFilesToolStripMenuItem.Click += new System.EventHandler(this.OnRestoreFilesToolStripMenuItemClick);
            // 
            // openFileToolStripMenuItem
            // 
            this.openFileToolStripMenuItem.Name = "openFileToolStripMenuItem";
            resources.ApplyResources(this.openFileToolStripMenuItem, "openFileToolStripMenuItem");
            this.openFileToolStripMenuItem.Click += new System.EventHandler(this.OnOpenFileToolStripMenuItemClick);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.OnPropertiesToolStripMenuItemClick);
            //
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // recoverMailToolStripMenuItem
            // 
            this.recoverMailToolStripMenuItem.Name = "recoverMailToolStripMenuItem";
            resources.ApplyResources(this.recoverMailToolStripMenuItem, "recoverMailToolStripMenuItem");
            this.recoverMailToolStripMenuItem.Click += new System.EventHandler(this.OnRecoverMailToolStripMenuItemClick);
            // 
            // viewInOutlookToolStripMenuItem
            // 
            this.viewInOutlookToolStripMenuItem.Name = "viewInOutlookToolStripMenuItem";
            resources.ApplyResources(this.viewInOutlookToolStripMenuItem, "viewInOutlookToolStripMenuItem");
            this.viewInOutlookToolStripMenuItem.Click += new System.EventHandler(this.OnViewInOutlookToolStripMenuItemClick);
            // 
            // forwardToolStripMenuItem
            // 
            this.forwardToolStripMenuItem.Name = "forwardToolStripMenuItem";
            resources.ApplyResources(this.forwardToolStripMenuItem, "forwardToolStripMenuItem");
            this.forwardToolStripMenuItem.Click += new System.EventHandler(this.OnForwardToolStripMenuItemClick);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpAndSupportToolStripMenuItem,
            this.helpToolStripSeparator1,            
            this.alvovioOnlineToolStripMenuItem,
            this.groOnlineToolStripMenuItem,
            this.helpToolStripSeparator,
            this.runLiveUpdateToolStripMenuItem,
            this.aboutStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // helpAndSupportToolStripMenuItem
            // 
            this.helpAndSupportToolStripMenuItem.Name = "helpAndSupportToolStripMenuItem";
            resources.ApplyResources(this.helpAndSupportToolStripMenuItem, "helpAndSupportToolStripMenuItem");
            this.helpAndSupportToolStripMenuItem.Click += new System.EventHandler(this.OnHelpSupportToolStripMenuItemClick);
            // 
            // helpToolStripSeparator1
            // 
            this.helpToolStripSeparator1.Name = "helpToolStripSeparator1";
            resources.ApplyResources(this.helpToolStripSeparator1, "helpToolStripSeparator1");
            // 
            // alvovioOnlineToolStripMenuItem
            // 
            this.alvovioOnlineToolStripMenuItem.Name = "alvovioOnlineToolStripMenuItem";
            resources.ApplyResources(this.alvovioOnlineToolStripMenuItem, "alvovioOnlineToolStripMenuItem");
            this.alvovioOnlineToolStripMenuItem.Click += new System.EventHandler(this.OnOnlineToolStripMenuItemClick);
            // 
            // groOnlineToolStripMenuItem
            // 
            this.groOnlineToolStripMenuItem.Name = "groOnlineToolStripMenuItem";
            resources.ApplyResources(this.groOnlineToolStripMenuItem, "groOnlineToolStripMenuItem");
            this.groOnlineToolStripMenuItem.Click += new System.EventHandler(this.OnGROOnlineToolStripMenuItemClick);
            // 
            // helpToolStripSeparator
            // 
            this.helpToolStripSeparator.Name = "helpToolStripSeparator";
            resources.ApplyResources(this.helpToolStripSeparator, "helpToolStripSeparator");
            // 
            // runLiveUpdateToolStripMenuItem
            // 
            this.runLiveUpdateToolStripMenuItem.Name = "runLiveUpdateToolStripMenuItem";
            resources.ApplyResources(this.runLiveUpdateToolStripMenuItem, "runLiveUpdateToolStripMenuItem");
            this.runLiveUpdateToolStripMenuItem.Click += new System.EventHandler(this.OnRunLiveUpdateToolStripMenuItemClick);
            // 
            // aboutStripMenuItem
            // 
            this.aboutStripMenuItem.Name = "aboutStripMenuItem";
            resources.ApplyResources(this.aboutStripMenuItem, "aboutStripMenuItem");
            this.aboutStripMenuItem.Click += new System.EventHandler(this.OnAboutToolStripMenuItemClick);

            this.appStatusBar.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.appStatusBar, "appStatusBar");
            this.appStatusBar.Name = "appStatusBar";
            // 
            // backupDateComboBox
            // 
            resources.ApplyResources(this.backupDateComboBox, "backupDateComboBox");
            this.backupDateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.backupDateComboBox.FormattingEnabled = true;
            this.backupDateComboBox.Name = "backupDateComboBox";
            this.backupDateComboBox.DataSourceChanged += new System.EventHandler(this.OnBackupDateComboBoxDataSourceChanged);
            this.backupDateComboBox.SelectedIndexChanged += new System.EventHandler(this.OnBackupDateComboBoxSelectedIndexChanged);
            // 
            // backupDateLabel
            // 
            resources.ApplyResources(this.backupDateLabel, "backupDateLabel");
            this.backupDateLabel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.backupDateLabel.Name = "backupDateLabel";
            // 
            // parentButtonTab
            // 
            this.parentButtonTab.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.parentButtonTab, "parentButtonTab");
            this.parentButtonTab.Controls.Add(this.filesFoldersButtonTabPage);
            this.parentButtonTab.Controls.Add(this.sharePointButtonTabPage);
            this.parentButtonTab.Controls.Add(this.exchangeMailButtonTabPage);
            this.parentButtonTab.Name = "parentButtonTab";
            this.parentButtonTab.Pages.AddRange(new Alvovio.GIR.UIControl.ButtonTabPage[] {
            this.filesFoldersButtonTabPage,
            this.exchangeMailButtonTabPage,
            this.sharePointButtonTabPage});
            this.parentButtonTab.AfterSwitchPages += new Alvovio.GIR.UIControl.ButtonTab.AfterSwitchPagesEventHandler(this.OnButtonTabAfterSwitchPages);
            // 
            // filesFoldersButtonTabPage
            // 
            this.filesFoldersButtonTabPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
            this.filesFoldersButtonTabPage.Controls.Add(this.fileRestoreView);
            resources.ApplyResources(this.filesFoldersButtonTabPage, "filesFoldersButtonTabPage");
            this.filesFoldersButtonTabPage.Name = "filesFoldersButtonTabPage";
            this.filesFoldersButtonTabPage.Title = "Files and Folders";
            // 
            // fileRestoreView
            // 
            this.fileRestoreView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
            resources.ApplyResources(this.fileRestoreView, "fileRestoreView");
            this.fileRestoreView.Name = "fileRestoreView";
            this.fileRestoreView.StateChangeCallback = null;
            this.fileRestoreView.StateChangeMessageCallback = null;
            // 
            // sharePointButtonTabPage
            // 
            this.sharePointButtonTabPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
            this.sharePointButtonTabPage.Controls.Add(this.sharePointRestoreView);
            resources.ApplyResources(this.sharePointButtonTabPage, "sharePointButtonTabPage");
            this.sharePointButtonTabPage.Name = "sharePointButtonTabPage";
            this.sharePointButtonTabPage.Title = "SharePoint Documents";
            // 
            // sharePointRestoreView
            // 
            this.sharePointRestoreView.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.sharePointRestoreView, "sharePointRestoreView");
            this.sharePointRestoreView.Name = "sharePointRestoreView";
            this.sharePointRestoreView.StateChangeCallback = null;
            this.sharePointRestoreView.StateChangeMessageCallback = null;
            // 
            // exchangeMailButtonTabPage
            // 
            this.exchangeMailButtonTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.exchangeMailButtonTabPage.Controls.Add(this.exchangeMailRestoreView);
            resources.ApplyResources(this.exchangeMailButtonTabPage, "exchangeMailButtonTabPage");
            this.exchangeMailButtonTabPage.Name = "exchangeMailButtonTabPage";
            this.exchangeMailButtonTabPage.Title = "Exchange Mail";
            // 
            // exchangeMailRestoreView
            // 
            this.exchangeMailRestoreView.BackColor = System.Drawing.SystemColors.Control;
            this.exchangeMailRestoreView.DismountCallback = null;
            resources.ApplyResources(this.exchangeMailRestoreView, "exchangeMailRestoreView");
            this.exchangeMailRestoreView.HideReadingPane = false;
            this.exchangeMailRestoreView.Name = "exchangeMailRestoreView";
            this.exchangeMailRestoreView.ShowDeletedMessages = false;
            this.exchangeMailRestoreView.StateChangeCallback = null;
            this.exchangeMailRestoreView.StateChangeMessageCallback = null;
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.backupDateComboBox);
            this.Controls.Add(this.backupDateLabel);
            this.Controls.Add(this.parentButtonTab);
            this.Controls.Add(this.appStatusBar);
            this.Controls.Add(this.menuStatusStrip);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStatusStrip;
            this.Name = "MainForm";           
            this.Load += new System.EventHandler(this.OnMainFormLoad);
            this.Shown += new System.EventHandler(this.OnMainFormShown);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnMainFormLayout);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnMainFormKeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainFormFormClosing);
            this.menuStatusStrip.ResumeLayout(false);
            this.menuStatusStrip.PerformLayout();
            this.parentButtonTab.ResumeLayout(false);
            this.filesFoldersButtonTabPage.ResumeLayout(false);
            this.sharePointButtonTabPage.ResumeLayout(false);
            this.exchangeMailButtonTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
