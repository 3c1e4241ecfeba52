/*
 * Drives the main window's Exchange mail view from the test thread through App, as a user would,
 * and checks the folders, messages and tasks it shows. Each test builds a storage folder in a
 * Fixture, points GIR_OUTLOOK at a script that stands in for Outlook, and starts the program with
 * the index path. StartOnInbox brings the view to Ann's Inbox. The helpers read the folder tree's
 * tags, the message list and the Tasks menu's enabled states on the UI thread. GIR_OUTLOOK and the
 * licence are process-wide, so each test sets what it needs, and the licence is put back in a
 * finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alvovio.GIR.ExchangeMailControl;
using Alvovio.GIR.GIRObjects;
using Alvovio.GIR.GranularRestore;
using Alvovio.GIR.MessageObjectProcessor;
using Alvovio.GIR.UIControl;
using Xunit;

namespace GranularRestore.Tests
{
    public class ExchangeTests
    {
        /// <summary>
        /// Kept as a field because the tests compare the recovered, opened and forwarded copies
        /// with it, character for character.
        /// </summary>
        private static readonly string Hello = Fixture.Eml("bob@example.com", "Hello Ann", "First message");

        public ExchangeTests()
        {
            // xUnit builds a new instance for each test, so every test starts from all areas
            // allowed and the files tab chosen.
            App.AllowEveryArea();
        }

        /// <summary>A store of two mailboxes with nested folders and a deleted message.</summary>
        private static string Store(Fixture fixture)
        {
            fixture.Image("C_1.v2i", OpenTests.January, null,
                "Exchange/Ann/Inbox/m1.eml", Hello,
                "Exchange/Ann/Inbox/Projects/m2.eml", Fixture.Eml("carol@example.com", "Project X", "Details"),
                "Exchange/Ann/Recoverable Items/m3.eml", Fixture.Eml("dave@example.com", "Deleted one", "Gone"),
                "Exchange/Bob/Inbox/m4.eml", Fixture.Eml("ann@example.com", "Hi Bob", "For Bob"));
            // The second point holds no Exchange entries, which the store-less test relies on when
            // it keeps the point selected by default.
            fixture.Image("C_2.v2i", OpenTests.February, null, "docs/a.txt", "no store here");
            return OpenTests.CommandLinePath(fixture.Index("PC1", "2026-01-05 10:00:00|C_1.v2i", "2026-02-05 10:00:00|C_2.v2i"));
        }

        /// <summary>The Outlook stand-in: it appends the message it is given to a log, slowly.</summary>
        private static string Outlook(Fixture fixture)
        {
            string outlook = Path.Combine(fixture.Folder, "outlook");
            // The one-second sleep keeps the view's open and forward threads busy long enough for
            // WaitUntil to see them busy. The append lets the tests read exactly what each run
            // handed over.
            File.WriteAllText(outlook, "#!/bin/sh\nsleep 1\ncat \"$1\" >> " + Path.Combine(fixture.Folder, "outlook.log") + "\n");
            // File.WriteAllText gives no execute permission, and the script cannot be started
            // without it.
            System.Diagnostics.Process.Start("chmod", "+x " + outlook).WaitForExit();
            return outlook;
        }

        /// <summary>Starts on the January point's Exchange tab with the Inbox of Ann chosen.</summary>
        private static App StartOnInbox(string index, out MainForm main, out ExchangeMailRestoreView view)
        {
            App app = App.Start(index);
            // Out parameters cannot be captured by the lambdas below, so this local copy is
            // captured instead; the same holds for mail and view.
            MainForm form = main = app.WaitFor<MainForm>();
            // Both points must be listed before index 1 can be chosen. Index 1 is the point with
            // the store: the store-less test shows that the point selected by default has none.
            app.WaitUntil(() => App.Get<ComboBox>(form, "backupDateComboBox").Items.Count == 2);
            app.Do(() => App.Get<ComboBox>(form, "backupDateComboBox").SelectedIndex = 1);
            // Click only posts the click, so the tree may still be empty here; the wait below
            // covers that.
            app.Click(ViewTests.Item(main, "exchangeMailToolStripMenuItem"));
            ExchangeMailRestoreView mail = view = App.Get<ExchangeMailRestoreView>(main, "exchangeMailRestoreView");
            app.WaitUntil(() => Folders(mail).Nodes.Count > 0);
            // Nodes[0] is Ann and its first child is Inbox, as the folder order asserted in the
            // first test shows.
            app.Do(() => Folders(mail).SelectedNode = Folders(mail).Nodes[0].Nodes[0]);
            return app;
        }

        private static TreeView Folders(Control view)
        {
            // Single throws if the view ever holds a second TreeView, so a layout change fails
            // here rather than reading the wrong control.
            return App.Controls(view).OfType<TreeView>().Single();
        }

        private static ListView Messages(Control view)
        {
            return App.Controls(view).OfType<ListView>().Single();
        }

        private static string[] FolderPaths(App app, Control view)
        {
            // ToArray runs inside Do, so the lazy Walk enumerates the nodes on the UI thread that
            // owns them, not on the test thread.
            return app.Do(() => Walk(Folders(view).Nodes).ToArray());
        }

        private static System.Collections.Generic.IEnumerable<string> Walk(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Depth first, parent before children. Each tag is a mailbox-relative path such as
                // "Ann/Inbox/Projects"; a tag that is not a string makes the cast throw.
                yield return (string)node.Tag;
                foreach (string child in Walk(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        private static bool[] MailTasks(App app, MainForm main)
        {
            // Opening the menu runs its DropDownOpening handler, which is where the Enabled states
            // asserted below are refreshed.
            app.Open(ViewTests.Item(main, "taskToolStripMenuItem"));
            // The order is recover, view in Outlook, forward, and every assertion on MailTasks
            // uses this order.
            return app.Do(() => new[] { "recoverMailToolStripMenuItem", "viewInOutlookToolStripMenuItem", "forwardToolStripMenuItem" }.Select(t => ViewTests.Item(main, t).Enabled).ToArray());
        }

        [Fact]
        public void MailboxesFoldersMessagesReadingPaneAndDeletedMessagesShow()
        {
            using (Fixture fixture = new Fixture())
            {
                // GIR_OUTLOOK is set before the program starts; without it the view is not given
                // the point, as the last test shows.
                Environment.SetEnvironmentVariable("GIR_OUTLOOK", Outlook(fixture));
                MainForm main;
                ExchangeMailRestoreView view;
                using (App app = StartOnInbox(Store(fixture), out main, out view))
                {
                    // Recoverable Items is absent while deleted messages are hidden.
                    Assert.Equal(new[] { "Ann", "Ann/Inbox", "Ann/Inbox/Projects", "Bob", "Bob/Inbox" }, FolderPaths(app, view));
                    // Only m1 is listed: m2 sits in the Projects subfolder and is not counted as
                    // the Inbox's. The columns are sender, subject and date, joined here with "|".
                    Assert.Equal(new[] { "bob@example.com|Hello Ann|Mon, 1 Dec 2026 10:00:00 +0000" },
                        app.Do(() => Messages(view).Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray()));
                    app.Do(() => Messages(view).Items[0].Selected = true);
                    TextBox pane = App.Controls(view).OfType<TextBox>().Single();
                    // The pane text ends in CRLF after the message body.
                    Assert.Equal("First message\r\n", app.Do(() => pane.Text));

                    app.Open(ViewTests.Item(main, "viewToolStripMenuItem"));
                    Assert.True(app.Do(() => ViewTests.Item(main, "readingPaneToolStripMenuItem").Enabled && ViewTests.Item(main, "deletedMessagesToolStripMenuItem").Enabled));
                    // Hiding the reading pane unchecks its menu item. The wait is needed because
                    // Click only posts the click.
                    app.Click(ViewTests.Item(main, "readingPaneToolStripMenuItem"));
                    app.WaitUntil(() => view.HideReadingPane && !ViewTests.Item(main, "readingPaneToolStripMenuItem").Checked);
                    app.Click(ViewTests.Item(main, "deletedMessagesToolStripMenuItem"));
                    app.WaitUntil(() => view.ShowDeletedMessages && ViewTests.Item(main, "deletedMessagesToolStripMenuItem").Checked);
                    // The deleted items folder sorts after Inbox under Ann, which puts it at
                    // Nodes[0].Nodes[1] below.
                    Assert.Equal(new[] { "Ann", "Ann/Inbox", "Ann/Inbox/Projects", "Ann/Recoverable Items", "Bob", "Bob/Inbox" }, FolderPaths(app, view));
                    app.Do(() => Folders(view).SelectedNode = Folders(view).Nodes[0].Nodes[1]);
                    // SubItems[1] is the subject column.
                    Assert.Equal("Deleted one", app.Do(() => Messages(view).Items[0].SubItems[1].Text));
                    app.Click(ViewTests.Item(main, "deletedMessagesToolStripMenuItem"));
                    app.WaitUntil(() => !view.ShowDeletedMessages);
                    Assert.DoesNotContain("Ann/Recoverable Items", FolderPaths(app, view));
                }
            }
        }

        [Fact]
        public void RecoverViewAndForwardHandOnTheChosenMessage()
        {
            // The second Fixture serves only as an empty folder to recover into.
            using (Fixture fixture = new Fixture())
            using (Fixture destination = new Fixture())
            {
                Environment.SetEnvironmentVariable("GIR_OUTLOOK", Outlook(fixture));
                string log = Path.Combine(fixture.Folder, "outlook.log");
                MainForm main;
                ExchangeMailRestoreView view;
                using (App app = StartOnInbox(Store(fixture), out main, out view))
                {
                    app.Do(() => Messages(view).Items[0].Selected = true);
                    app.Click(ViewTests.Item(main, "recoverMailToolStripMenuItem"));
                    ViewTests.AnswerFolder(app, destination.Folder);
                    Assert.Equal("1 message(s) recovered to " + destination.Folder + ".", app.Answer());
                    // The recovered file is named after the last part of its entry, m1.eml.
                    Assert.Equal(Hello, File.ReadAllText(Path.Combine(destination.Folder, "m1.eml")));

                    app.Click(ViewTests.Item(main, "viewInOutlookToolStripMenuItem"));
                    // The script's sleep keeps the thread busy here, so the menu state seen below
                    // is the one during viewing.
                    app.WaitUntil(() => view.IsOpenMessagesThreadBusy());
                    // While viewing runs, only the view task is turned off; recover and forward
                    // stay available.
                    Assert.Equal(new[] { true, false, true }, MailTasks(app, main));
                    app.WaitUntil(() => !view.IsOpenMessagesThreadBusy());
                    // The fresh fixture folder had no log, so this single append is its whole
                    // content.
                    Assert.Equal(Hello, File.ReadAllText(log));
                    Assert.Equal(Hello, File.ReadAllText(Path.Combine(GlobalSettings.Instance.TemporaryDirectory, "m1.eml")));

                    // Deleting the log leaves the forward draft alone in the next append.
                    File.Delete(log);
                    app.Click(ViewTests.Item(main, "forwardToolStripMenuItem"));
                    app.WaitUntil(() => view.IsForwardMessagesThreadBusy());
                    // While forwarding runs, only forward is turned off.
                    Assert.Equal(new[] { true, true, false }, MailTasks(app, main));
                    app.WaitUntil(() => !view.IsForwardMessagesThreadBusy());
                    string draft = File.ReadAllText(log);
                    Assert.StartsWith("Subject: FW: Hello Ann\r\n", draft);
                    // The draft is the FW-prefixed subject header, a blank line, the separator
                    // line, then the original message unchanged.
                    Assert.EndsWith("\r\n\r\n-----Original Message-----\r\n" + Hello, draft);
                }
            }
        }

        [Fact]
        public void MailTasksFollowTheChosenMessageOutlookAndATrialLicence()
        {
            using (Fixture fixture = new Fixture())
            {
                Environment.SetEnvironmentVariable("GIR_OUTLOOK", Outlook(fixture));
                // Without the files area, the Exchange page comes first and gets the newest point.
                RTCController.SetRTCForTest(RTCFileStatus.FileValid, false, true, true, false);
                string index = Store(fixture);
                File.Delete(Path.Combine(fixture.Folder, "C_2.v2i"));
                // C_2 is replaced with an image that holds a store, so the point the page takes
                // first at startup raises no no-store message.
                fixture.Image("C_2.v2i", OpenTests.February, null, "Exchange/Ann/Inbox/m1.eml", Hello);
                MainForm main;
                ExchangeMailRestoreView view;
                using (App app = StartOnInbox(index, out main, out view))
                {
                    // No message is selected yet, so all three tasks are off.
                    Assert.Equal(new[] { false, false, false }, MailTasks(app, main));
                    app.Do(() => Messages(view).Items[0].Selected = true);
                    Assert.Equal(new[] { true, true, true }, MailTasks(app, main));

                    LicenseController.SetLicenseForTest(BESRLicense.Trial, string.Empty, 0);
                    try
                    {
                        // A trial licence leaves only recover enabled.
                        Assert.Equal(new[] { true, false, false }, MailTasks(app, main));
                    }
                    finally
                    {
                        // The licence is static state, so it is put back even when the assertion
                        // fails; otherwise later tests would run under the trial.
                        LicenseController.SetLicenseForTest(BESRLicense.NotActivated, string.Empty, 0);
                    }

                    // The path is read again each time the menu opens, so a missing Outlook
                    // program turns off view and forward in the same running window.
                    Environment.SetEnvironmentVariable("GIR_OUTLOOK", Path.Combine(fixture.Folder, "missing"));
                    Assert.Equal(new[] { true, false, false }, MailTasks(app, main));
                }
            }
        }

        [Fact]
        public void APointWithoutAStoreSaysSoAndWithoutOutlookTheViewIsNotGivenThePoint()
        {
            using (Fixture fixture = new Fixture())
            {
                Environment.SetEnvironmentVariable("GIR_OUTLOOK", Outlook(fixture));
                // Index 1 is not chosen here, so the page gets the point selected by default,
                // which holds no store.
                using (App app = App.Start(Store(fixture)))
                {
                    MainForm main = app.WaitFor<MainForm>();
                    AppStatusBar status = App.Get<AppStatusBar>(main, "appStatusBar");
                    app.WaitUntil(() => App.Get<ComboBox>(main, "backupDateComboBox").Items.Count == 2);
                    app.Click(ViewTests.Item(main, "exchangeMailToolStripMenuItem"));
                    Assert.Equal("This recovery point holds no Exchange store.", app.Answer());
                    // Once the message is answered, the status bar's texts are cleared.
                    app.WaitUntil(() => status.Items.Cast<ToolStripItem>().All(i => i.Text.Length == 0));
                }

                Environment.SetEnvironmentVariable("GIR_OUTLOOK", null);
                // This resets the saved tab choice and areas before the second start, so it begins
                // on the files tab again.
                App.AllowEveryArea();
                // Without an index argument the program opens the open-recovery-points dialog,
                // which is filled in by hand below.
                using (App app = App.Start())
                {
                    OpenRecoveryPointsDlg open = app.WaitFor<OpenRecoveryPointsDlg>();
                    MainForm main = app.Main;
                    AppStatusBar status = App.Get<AppStatusBar>(main, "appStatusBar");
                    // The Outlook warning is already in the status bar before any point is opened.
                    Assert.Contains("Outlook is not installed. Cannot restore individual Outlook contents.", app.Do(() => status.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
                    app.Do(() => App.Get<RadioButton>(open, "useAlternateRadioButton").Checked = true);
                    app.Do(() => App.Get<TextBox>(open, "systemIndexTextBox").Text = Path.Combine(fixture.Folder, "PC1.sv2i"));
                    app.Click(open, "OK");
                    app.WaitUntil(() => App.Get<ComboBox>(main, "backupDateComboBox").Items.Count == 2);
                    app.Do(() => App.Get<ComboBox>(main, "backupDateComboBox").SelectedIndex = 1);
                    app.Click(ViewTests.Item(main, "exchangeMailToolStripMenuItem"));
                    Assert.StartsWith("The connection to Outlook was lost.", app.Answer());
                    // After the lost-connection message the view was not given the point, so its
                    // folder tree stays empty.
                    Assert.Empty(FolderPaths(app, App.Get<Control>(main, "exchangeMailRestoreView")));
                }
            }
        }
    }
}
