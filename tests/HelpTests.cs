/*
 * Drives the running program's Help menu end to end: the About dialog's texts under each licence
 * state, launching an external updater, and opening the shipped help page. External programs are
 * replaced by small shell scripts that append their first argument to a log file. A test can then
 * wait for the log to appear and check what was passed. Environment variables and the test licence
 * are process-wide, so each test sets them before starting the program and puts them back in
 * finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alvovio.GIR.GIRObjects;
using Alvovio.GIR.GranularRestore;
using Xunit;

namespace GranularRestore.Tests
{
    public class HelpTests
    {
        public HelpTests()
        {
            // xUnit builds a new instance for each test, so every test here starts with all areas
            // allowed.
            App.AllowEveryArea();
        }

        /// <summary>A shell script that logs its first argument.</summary>
        private static string Script(Fixture fixture, string name)
        {
            string script = Path.Combine(fixture.Folder, name);
            // The script appends its first argument to a file named after itself plus ".log";
            // without chmod +x the launch would fail.
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" >> " + script + ".log\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            return script;
        }

        private static App StartMain(out MainForm main)
        {
            App app = App.Start();
            // The program opens the recovery point dialog first; cancelling it leaves the main
            // window with nothing loaded.
            app.Click(app.WaitFor<OpenRecoveryPointsDlg>(), "Cancel");
            main = app.Main;
            return app;
        }

        [Fact]
        public void AboutShowsTheProductAndTheLicenceTextOfEachState()
        {
            // With no updater path set, the About dialog is expected to show a single visible
            // button.
            Environment.SetEnvironmentVariable("GIR_LIVEUPDATE", null);
            MainForm main;
            using (App app = StartMain(out main))
            {
                Func<string[]> about = () =>
                {
                    app.Click(ViewTests.Item(main, "aboutStripMenuItem"));
                    AboutDlg dialog = app.WaitFor<AboutDlg>();
                    string[] texts = app.Do(() => new[]
                    {
                        dialog.Text, dialog.Controls["productNameLabel"].Text, dialog.Controls["copyrightLabel"].Text,
                        string.Join("|", App.Controls(dialog).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text)),
                        dialog.Controls["detailsTextBox"].Text.Split('\n').Last(), App.Controls(dialog).OfType<Button>().Count(b => b.Visible).ToString()
                    });
                    app.Click(dialog, "OK");
                    app.WaitUntil(() => !dialog.Visible);
                    return texts;
                };

                Assert.Equal(new[] { "Alvovio Granular Restore", "Alvovio Granular Restore", "Copyright © Alvovio. All rights reserved.", "Alvovio Granular Restore 1.0.0.0", "License: Not activated", "1" }, about());
                try
                {
                    // The 16-character key is expected back in groups of 2, 4, 4 and 6 characters;
                    // index 4 of the captured texts is the licence line.
                    LicenseController.SetLicenseForTest(BESRLicense.Licensed, "ABCDEFGHIJKLMNOP", 0);
                    Assert.Equal("License: Activated (AB-CDEF-GHIJ-KLMNOP)", about()[4]);
                    LicenseController.SetLicenseForTest(BESRLicense.Evaluation, string.Empty, 5);
                    Assert.Equal("License: Trial - 5 days left", about()[4]);
                    LicenseController.SetLicenseForTest(BESRLicense.Expired, string.Empty, 0);
                    Assert.Equal("License: License expired", about()[4]);
                }
                finally
                {
                    // The licence state outlives this test, so it is reset to not activated even
                    // when an assertion fails.
                    LicenseController.SetLicenseForTest(BESRLicense.NotActivated, string.Empty, 0);
                }
            }
        }

        [Fact]
        public void LiveUpdateStartsTheUpdaterOrSaysWhyItCannot()
        {
            using (Fixture fixture = new Fixture())
            {
                string updater = Script(fixture, "liveupdate");
                Environment.SetEnvironmentVariable("GIR_LIVEUPDATE", updater);
                MainForm main;
                using (App app = StartMain(out main))
                {
                    ToolStripMenuItem run = ViewTests.Item(main, "runLiveUpdateToolStripMenuItem");
                    Assert.True(app.Do(() => run.Available));
                    app.Click(run);
                    app.WaitUntil(() => File.Exists(updater + ".log"));

                    app.Click(ViewTests.Item(main, "aboutStripMenuItem"));
                    AboutDlg dialog = app.WaitFor<AboutDlg>();
                    // Removing the execute bit keeps the file present but unlaunchable, which must
                    // give the launch-failure message rather than the not-installed one.
                    System.Diagnostics.Process.Start("chmod", "-x " + updater).WaitForExit();
                    app.Click(dialog, "LiveUpdate");
                    Assert.Equal("LiveUpdate could not be launched. Please check your settings and try manually.", app.Answer());
                    app.Click(dialog, "OK");

                    // Once the file is gone, the menu item reports that the updater is not
                    // installed, a different message from a failing launch.
                    File.Delete(updater);
                    app.Click(run);
                    Assert.Equal("LiveUpdate has not been installed. Please install LiveUpdate first.", app.Answer());
                }

                Environment.SetEnvironmentVariable("GIR_LIVEUPDATE", null);
                using (App app = StartMain(out main))
                {
                    // With no updater path at all, the menu item is hidden rather than merely
                    // disabled.
                    Assert.False(app.Do(() => ViewTests.Item(main, "runLiveUpdateToolStripMenuItem").Available));
                }
            }
        }

        [Fact]
        public void HelpAndSupportOpensTheShippedPageOrSaysItIsMissing()
        {
            using (Fixture fixture = new Fixture())
            {
                string opener = Script(fixture, "xdg-open");
                string path = Environment.GetEnvironmentVariable("PATH");
                string page = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Help", "ch16.htm");
                // Putting the fixture folder first on PATH makes the program's call to xdg-open
                // run the logging script instead.
                Environment.SetEnvironmentVariable("PATH", fixture.Folder + ":" + path);
                MainForm main;
                try
                {
                    using (App app = StartMain(out main))
                    {
                        app.Click(ViewTests.Item(main, "helpAndSupportToolStripMenuItem"));
                        app.WaitUntil(() => File.Exists(opener + ".log"));
                        Assert.Equal(page, File.ReadAllText(opener + ".log").Trim());

                        // The page sits in the build output beside the program, so it is moved
                        // back in finally for later tests.
                        File.Move(page, page + ".away");
                        try
                        {
                            app.Click(ViewTests.Item(main, "helpAndSupportToolStripMenuItem"));
                            Assert.StartsWith("The help file for this product cannot be located", app.Answer());
                        }
                        finally
                        {
                            File.Move(page + ".away", page);
                        }
                    }
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", path);
                }
            }
        }
    }
}
