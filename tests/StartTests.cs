/*
 * Checks how the program starts, refreshes and closes depending on the licence data, and that the
 * user's choices survive a restart. RTCController.SetRTCForTest fakes the licence state; as the
 * assertions show, its first three flags switch the files, mail and documents areas on and off in
 * that order. Pages and AreaItems read the tab titles and the area entries in the View menu. Each
 * test then compares what the window shows against the faked state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using Alvovio.GIR.GIRObjects;
using Alvovio.GIR.GranularRestore;
using Alvovio.GIR.UIControl;
using Xunit;
using Settings = Alvovio.GIR.GranularRestore.Properties.Settings;

namespace GranularRestore.Tests
{
    public class StartTests
    {
        internal static string[] Pages(App app, MainForm main)
        {
            // Titles come back in tab order, so the assertions also check the order of the areas.
            return app.Do(() => App.Get<ButtonTab>(main, "parentButtonTab").Pages.Select(p => p.Title).ToArray());
        }

        internal static string[] AreaItems(App app, MainForm main)
        {
            // Only View entries carrying a Tag are taken as area entries, and a checked one gets a
            // trailing "*", e.g. "Exchange Mail Hot Keys*".
            return app.Do(() => App.Get<ToolStripMenuItem>(main, "viewToolStripMenuItem").DropDownItems.Cast<ToolStripItem>()
                .Where(i => i.Tag != null).Select(i => i.Text + (((ToolStripMenuItem)i).Checked ? "*" : string.Empty)).ToArray());
        }

        [Fact]
        public void StartWithoutLicenceFileRemovesTheAreasSaysSoAndCloses()
        {
            // With no licence file and every flag off, the window must come up with no tabs, no
            // area entries and no Connect item, show the message and end on its own.
            RTCController.SetRTCForTest(RTCFileStatus.FileNotFound, false, false, false, false);
            using (App app = App.StartProgram())
            {
                MainForm main = app.WaitFor<MainForm>();
                Form box = app.WaitFor<Form>(f => f.GetType().Name == "MessageForm");
                Assert.Empty(Pages(app, main));
                Assert.Empty(AreaItems(app, main));
                Assert.False(app.Do(() => App.Get<ToolStripMenuItem>(main, "fileToolStripMenuItem").DropDownItems.Contains(App.Get<ToolStripMenuItem>(main, "connectToolStripMenuItem"))));
                Assert.Equal("RTC data not found.", app.Answer());
                app.WaitUntil(() => app.Ended);
            }
        }

        [Fact]
        public void AnExceptionThatEscapesTheWindowIsLoggedAndShown()
        {
            App.AllowEveryArea();
            // The escaped error is written to this log in the temp folder, which is read once the
            // program has ended.
            string log = Path.Combine(Path.GetTempPath(), "GranularRestore.debug.log");
            // Under Mono, the current user's registry is kept as files below ~/.mono/registry, and
            // the recent file list is stored in values.xml there.
            string recent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mono", "registry", "CurrentUser", "software", "alvovio",
                Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location).ToLowerInvariant(), "recent file list", "values.xml");
            using (Fixture fixture = new Fixture())
            {
                string index = OpenTests.TwoDates(fixture, "PC1");
                // A directory put where values.xml belongs makes saving the recent files fail with
                // an access error. Any existing file is deleted first so the directory can be
                // created.
                File.Delete(recent);
                Directory.CreateDirectory(recent);
                try
                {
                    using (App app = App.StartProgram())
                    {
                        // Saving the recent files fails: the exception leaves the window's Shown handler.
                        OpenRecoveryPointsDlg open = app.WaitFor<OpenRecoveryPointsDlg>();
                        app.Do(() => App.Get<RadioButton>(open, "useAlternateRadioButton").Checked = true);
                        app.Do(() => App.Get<TextBox>(open, "systemIndexTextBox").Text = index);
                        app.Click(open, "OK");
                        Assert.StartsWith("Error in Main.\nAccess to the path", app.Answer());
                        app.WaitUntil(() => app.Ended);
                    }
                }
                finally
                {
                    // Removing the directory lets later runs save their recent files again.
                    Directory.Delete(recent);
                }
                Assert.Contains("could not be started.: \n(UnauthorizedAccessException)", File.ReadAllText(log).Replace("\r", string.Empty));
            }
        }

        [Fact]
        public void AreasSwitchFromMenuAndTabsAndTheChoicesComeBackAtTheNextStart()
        {
            RTCController.SetRTCForTest(RTCFileStatus.FileValid, true, true, true, false);
            // Known starting values, the first tab and a visible status bar, so the changes made
            // below are the only ones that can show after the restart.
            Settings.Default.UserSelectedTabPageIndex = 0;
            Settings.Default.StatusBarVisible = true;
            Settings.Default.Save();
            using (App app = App.Start())
            {
                app.Click(app.WaitFor<OpenRecoveryPointsDlg>(), "Cancel");
                MainForm main = app.Main;
                Assert.Equal(new[] { "Files and Folders", "Exchange Mail", "SharePoint Documents" }, Pages(app, main));
                Assert.Equal(new[] { "Files And Folders Hot Keys*", "Exchange Mail Hot Keys", "SharePoint Documents Hot Keys" }, AreaItems(app, main));

                // Switching by menu moves the tab and the check mark together; clicking a tab
                // button below must do the same from the other side.
                app.Click(App.Get<ToolStripMenuItem>(main, "exchangeMailToolStripMenuItem"));
                app.WaitUntil(() => App.Get<ButtonTab>(main, "parentButtonTab").SelectedIndex == 1);
                Assert.Equal(new[] { "Files And Folders Hot Keys", "Exchange Mail Hot Keys*", "SharePoint Documents Hot Keys" }, AreaItems(app, main));

                Button sharePointButton = app.Do(() => App.Controls(App.Get<ButtonTab>(main, "parentButtonTab")).OfType<Button>().Single(b => b.Text == "SharePoint Documents"));
                app.Click(sharePointButton);
                app.WaitUntil(() => App.Get<ButtonTab>(main, "parentButtonTab").SelectedIndex == 2);
                Assert.Equal(new[] { "Files And Folders Hot Keys", "Exchange Mail Hot Keys", "SharePoint Documents Hot Keys*" }, AreaItems(app, main));

                app.Click(App.Get<ToolStripMenuItem>(main, "statusBarToolStripMenuItem"));
                app.WaitUntil(() => !App.Get<AppStatusBar>(main, "appStatusBar").Visible);
                // A distinctive size of 820 by 610 makes it plain that the second start read the
                // size saved at close.
                app.Do(() => main.Size = new Size(820, 610));
                app.Do(() => main.Close());
                app.WaitUntil(() => app.Ended);
            }

            // Re-reads the stored settings so the assertion sees what the program saved on
            // closing, not this test's earlier copy.
            Settings.Default.Reload();
            Assert.Equal(new Size(820, 610), Settings.Default.AppSize);
            using (App app = App.Start())
            {
                app.Click(app.WaitFor<OpenRecoveryPointsDlg>(), "Cancel");
                MainForm main = app.Main;
                // Index 2 is the third tab, the last one chosen in the first run.
                Assert.Equal(2, app.Do(() => App.Get<ButtonTab>(main, "parentButtonTab").SelectedIndex));
                Assert.False(app.Do(() => App.Get<AppStatusBar>(main, "appStatusBar").Visible || App.Get<ToolStripMenuItem>(main, "statusBarToolStripMenuItem").Checked));
                Assert.Equal(new Size(820, 610), app.Do(() => main.Size));
                app.Click(App.Get<ToolStripMenuItem>(main, "statusBarToolStripMenuItem"));
                app.WaitUntil(() => App.Get<AppStatusBar>(main, "appStatusBar").Visible);
            }
        }

        [Fact]
        public void RefreshPutsAreasBackInOrderFollowsDedupeAndClosesOnACorruptLicence()
        {
            // The second flag is off at start, so only the first and third tabs show.
            RTCController.SetRTCForTest(RTCFileStatus.FileValid, true, false, true, true);
            using (App app = App.Start())
            {
                app.Click(app.WaitFor<OpenRecoveryPointsDlg>(), "Cancel");
                MainForm main = app.Main;
                ToolStripMenuItem connect = App.Get<ToolStripMenuItem>(main, "connectToolStripMenuItem");
                Assert.Equal(new[] { "Files and Folders", "SharePoint Documents" }, Pages(app, main));

                string[] all = { "Files and Folders", "Exchange Mail", "SharePoint Documents" };
                string[] allItems = { "Files And Folders Hot Keys", "Exchange Mail Hot Keys", "SharePoint Documents Hot Keys" };
                RTCController.SetRTCForTest(RTCFileStatus.FileValid, true, true, true, false);
                // F5 is raised by calling the protected Control.OnKeyUp through reflection, and
                // the pages are checked right after without waiting.
                app.Do(() => App.Call(main, typeof(Control), "OnKeyUp", new KeyEventArgs(Keys.F5)));
                Assert.Equal(all, Pages(app, main));
                // TrimEnd drops the check mark, since this step does not check which area stays
                // checked after a refresh.
                Assert.Equal(allItems, AreaItems(app, main).Select(t => t.TrimEnd('*')));
                // With the fourth flag off, Connect is hidden; in the next step, with it on,
                // Connect shows.
                Assert.False(app.Do(() => connect.Available));

                RTCController.SetRTCForTest(RTCFileStatus.FileValid, false, true, false, true);
                app.Click(App.Get<ToolStripMenuItem>(main, "refreshToolStripMenuItem"));
                // After a menu refresh, the test waits for the tab count to become one, since only
                // the mail area is left on.
                app.WaitUntil(() => App.Get<ButtonTab>(main, "parentButtonTab").Pages.Count == 1);
                Assert.Equal(new[] { "Exchange Mail" }, Pages(app, main));
                // With a single area left, its entry is the checked one.
                Assert.Equal(new[] { "Exchange Mail Hot Keys*" }, AreaItems(app, main));
                Assert.True(app.Do(() => connect.Available));

                RTCController.SetRTCForTest(RTCFileStatus.FileValid, true, true, true, true);
                app.Click(App.Get<ToolStripMenuItem>(main, "refreshToolStripMenuItem"));
                app.WaitUntil(() => App.Get<ButtonTab>(main, "parentButtonTab").Pages.Count == 3);
                Assert.Equal(all, Pages(app, main));
                Assert.Equal(allItems, AreaItems(app, main).Select(t => t.TrimEnd('*')));

                // A corrupted licence found on refresh shows its message and ends the program,
                // even with every area on.
                RTCController.SetRTCForTest(RTCFileStatus.FileCorrupted, true, true, true, true);
                app.Click(App.Get<ToolStripMenuItem>(main, "refreshToolStripMenuItem"));
                Assert.Equal("RTC has been corrupted.", app.Answer());
                app.WaitUntil(() => app.Ended);
            }
        }
    }
}
