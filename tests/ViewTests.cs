/*
 * Exercises the files and documents restore views on a small backup set: three zip images, one
 * from January and two from February, listed in one index. StartOn opens that index from the
 * command line and waits until the date list holds its two distinct times. Select, Check and Find
 * reach tree nodes by slash-separated paths of node texts, and AnswerFolder fills the folder
 * prompt. Each test selects or checks nodes and uses the Task and View menus. It then compares
 * restored files, messages and menu states with what the images hold.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alvovio.GIR.GranularRestore;
using Alvovio.GIR.MessageObjectProcessor;
using Alvovio.GIR.UIControl;
using Xunit;

namespace GranularRestore.Tests
{
    public class ViewTests
    {
        public ViewTests()
        {
            // xUnit creates a new instance for each test, so all areas are allowed before every
            // one of them.
            App.AllowEveryArea();
        }

        internal static ToolStripMenuItem Item(MainForm main, string name)
        {
            return App.Get<ToolStripMenuItem>(main, name);
        }

        /// <summary>Selects the node with this path, as a click on it would.</summary>
        internal static void Select(App app, Control view, string path)
        {
            app.Do(() => OpenTests.Tree(view).SelectedNode = Find(OpenTests.Tree(view).Nodes, path));
        }

        internal static void Check(App app, Control view, string path)
        {
            // Setting Checked marks the node for restore without selecting it.
            app.Do(() => Find(OpenTests.Tree(view).Nodes, path).Checked = true);
        }

        /// <summary>Answers the folder prompt that a restore shows.</summary>
        internal static void AnswerFolder(App app, string folder)
        {
            // The prompt is found by its title, since a restore opens it only after the menu
            // click.
            Form prompt = app.WaitFor<Form>(f => f.Text == "Select Folder");
            app.Do(() => prompt.Controls["folderTextBox"].Text = folder);
            app.Click(prompt, "OK");
        }

        private static TreeNode Find(TreeNodeCollection nodes, string path)
        {
            string[] parts = path.Split('/');
            // Single throws if no node, or more than one node, at a level has this text. For
            // "C_2.v2i/docs/a.txt" it takes C_2.v2i, then looks up "docs/a.txt" among that node's
            // children, and so on down.
            TreeNode node = nodes.Cast<TreeNode>().Single(n => n.Text == parts[0]);
            return parts.Length == 1 ? node : Find(node.Nodes, string.Join("/", parts.Skip(1)));
        }

        private static string Open(Fixture fixture)
        {
            // Each call passes name/content pairs. The January image holds one file and one
            // document, and the February image changes both and adds one more of each.
            fixture.Image("C_1.v2i", OpenTests.January, null, "docs/a.txt", "one", "SharePoint/Team/Documents/plan.docx", "plan one");
            fixture.Image("C_2.v2i", OpenTests.February, null, "docs/a.txt", "two, longer", "docs/sub/b.txt", "bee",
                "SharePoint/Team/Documents/plan.docx", "plan two", "SharePoint/Team/Shared/budget.xlsx", "budget");
            fixture.Image("D_2.v2i", OpenTests.February, null, "data/c.bin", "sea");
            // There are three lines but only two distinct times, so the date list ends up with two
            // entries, which StartOn waits for.
            return OpenTests.CommandLinePath(fixture.Index("PC1", "2026-01-05 10:00:00|C_1.v2i", "2026-02-05 10:00:00|C_2.v2i", "2026-02-05 10:00:00|D_2.v2i"));
        }

        private static App StartOn(string index, out MainForm main)
        {
            App app = App.Start(index);
            main = app.WaitFor<MainForm>();
            MainForm form = main;
            // form copies the out parameter because a lambda cannot capture an out parameter.
            app.WaitUntil(() => App.Get<ComboBox>(form, "backupDateComboBox").Items.Count == 2);
            return app;
        }

        [Fact]
        public void FilesViewShowsTheImagesAndRestoresTheCheckedFilesWithTheirFolders()
        {
            using (Fixture fixture = new Fixture())
            using (Fixture destination = new Fixture())
            {
                MainForm main;
                using (App app = StartOn(Open(fixture), out main))
                {
                    Control view = App.Get<Control>(main, "fileRestoreView");
                    // Only the two February images appear, so the newest date is the one shown at
                    // start. Each image is a root node, and its zip folders become child nodes.
                    Assert.Equal(
                        new[]
                        {
                            "C_2.v2i", "C_2.v2i/docs", "C_2.v2i/docs/a.txt", "C_2.v2i/docs/sub", "C_2.v2i/docs/sub/b.txt", "C_2.v2i/SharePoint",
                            "C_2.v2i/SharePoint/Team", "C_2.v2i/SharePoint/Team/Documents", "C_2.v2i/SharePoint/Team/Documents/plan.docx",
                            "C_2.v2i/SharePoint/Team/Shared", "C_2.v2i/SharePoint/Team/Shared/budget.xlsx", "D_2.v2i", "D_2.v2i/data", "D_2.v2i/data/c.bin"
                        },
                        OpenTests.Nodes(app, view));
                    Check(app, view, "C_2.v2i/docs/sub/b.txt");
                    Check(app, view, "D_2.v2i/data/c.bin");
                    app.Open(Item(main, "taskToolStripMenuItem"));
                    Assert.True(app.Do(() => Item(main, "restoreFilesToolStripMenuItem").Enabled));
                    app.Click(Item(main, "restoreFilesToolStripMenuItem"));
                    AnswerFolder(app, destination.Folder);
                    // Both checked files are written with their folders inside the image but
                    // without the image name: C_2.v2i/docs/sub/b.txt lands at docs/sub/b.txt, and
                    // nothing else is written.
                    Assert.Equal("2 file(s) restored to " + destination.Folder + ".", app.Answer());
                    Assert.Equal("bee", File.ReadAllText(Path.Combine(destination.Folder, "docs", "sub", "b.txt")));
                    Assert.Equal("sea", File.ReadAllText(Path.Combine(destination.Folder, "data", "c.bin")));
                    Assert.Equal(2, Directory.GetFiles(destination.Folder, "*", SearchOption.AllDirectories).Length);
                }
            }
        }

        [Fact]
        public void VersionsListEachRecoveryPointThatHoldsTheFile()
        {
            using (Fixture fixture = new Fixture())
            {
                MainForm main;
                using (App app = StartOn(Open(fixture), out main))
                {
                    Select(app, App.Get<Control>(main, "fileRestoreView"), "C_2.v2i/docs/a.txt");
                    app.Open(Item(main, "viewToolStripMenuItem"));
                    Assert.True(app.Do(() => Item(main, "versionsToolStripMenuItem").Enabled));
                    app.Click(Item(main, "versionsToolStripMenuItem"));
                    Form versions = app.WaitFor<Form>(f => f.Text.StartsWith("Versions"));
                    string[][] rows = app.Do(() => App.Controls(versions).OfType<ListView>().Single().Items.Cast<ListViewItem>()
                        .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
                    // Rows run newest first. Sizes are the bytes of each version: "two, longer" is
                    // 11 and "one" is 3. The date appears in general format, and the modified time
                    // as the default string.
                    Assert.Equal(
                        new[]
                        {
                            new[] { OpenTests.February.ToString("G"), "11 bytes", OpenTests.February.ToString() },
                            new[] { OpenTests.January.ToString("G"), "3 bytes", OpenTests.January.ToString() }
                        },
                        rows);
                    app.Click(versions, "Close");
                }
            }
        }

        [Fact]
        public void OpenFileWritesItIntoTheTemporaryFolderAndPropertiesDescribeIt()
        {
            using (Fixture fixture = new Fixture())
            {
                string opener = Path.Combine(fixture.Folder, "xdg-open");
                string log = Path.Combine(fixture.Folder, "opened.log");
                // A script named xdg-open, placed first on PATH, logs the path that the program
                // hands to the desktop opener.
                File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> " + log + "\n");
                System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
                string path = Environment.GetEnvironmentVariable("PATH");
                Environment.SetEnvironmentVariable("PATH", fixture.Folder + ":" + path);
                MainForm main;
                try
                {
                    using (App app = StartOn(Open(fixture), out main))
                    {
                        Select(app, App.Get<Control>(main, "fileRestoreView"), "C_2.v2i/docs/sub/b.txt");
                        app.Click(Item(main, "openFileToolStripMenuItem"));
                        // The file is written under its own name in the program's temporary
                        // folder, and that path is what the opener receives.
                        string opened = Path.Combine(GlobalSettings.Instance.TemporaryDirectory, "b.txt");
                        app.WaitUntil(() => File.Exists(log));
                        Assert.Equal(opened, File.ReadAllText(log).Trim());
                        Assert.Equal("bee", File.ReadAllText(opened));
                        Assert.Contains("Some files have been changed", app.Do(() => string.Join("|", App.Get<AppStatusBar>(main, "appStatusBar").Items.Cast<ToolStripItem>().Select(i => i.Text))));

                        app.Click(Item(main, "propertiesToolStripMenuItem"));
                        // The folder is the path inside the image with a leading slash and without
                        // the image name; the 3 bytes are "bee".
                        Assert.Equal("Name: b.txt\r\nFolder: /docs/sub\r\nSize: 3 bytes\r\nModified: " + OpenTests.February, app.Answer());
                    }
                }
                finally
                {
                    // PATH is process-wide, so it is restored even when an assertion fails.
                    Environment.SetEnvironmentVariable("PATH", path);
                }
            }
        }

        [Fact]
        public void SharePointViewShowsSitesLibrariesAndDocumentsAndRestoresThem()
        {
            using (Fixture fixture = new Fixture())
            using (Fixture destination = new Fixture())
            {
                MainForm main;
                using (App app = StartOn(Open(fixture), out main))
                {
                    app.Click(Item(main, "sharePointToolStripMenuItem"));
                    Control view = App.Get<Control>(main, "sharePointRestoreView");
                    // The document tree fills in after switching areas, so the test waits for its
                    // first node.
                    app.WaitUntil(() => OpenTests.Tree(view).Nodes.Count > 0);
                    // Paths under SharePoint/ in the images appear without that prefix, as site,
                    // library and document.
                    Assert.Equal(new[] { "Team", "Team/Documents", "Team/Documents/plan.docx", "Team/Shared", "Team/Shared/budget.xlsx" }, OpenTests.Nodes(app, view));

                    // Index 1 is the January date. Only plan.docx from C_1 remains, and the
                    // restored content "plan one" comes from that image.
                    app.Do(() => App.Get<ComboBox>(main, "backupDateComboBox").SelectedIndex = 1);
                    Assert.Equal(new[] { "Team", "Team/Documents", "Team/Documents/plan.docx" }, OpenTests.Nodes(app, view));
                    Check(app, view, "Team/Documents/plan.docx");
                    app.Click(Item(main, "restoreFilesToolStripMenuItem"));
                    AnswerFolder(app, destination.Folder);
                    Assert.Equal("1 file(s) restored to " + destination.Folder + ".", app.Answer());
                    Assert.Equal("plan one", File.ReadAllText(Path.Combine(destination.Folder, "Team", "Documents", "plan.docx")));
                }
            }
        }

        [Fact]
        public void TasksAndViewItemsAreEnabledOnlyWhenTheyCanAct()
        {
            using (Fixture fixture = new Fixture())
            {
                MainForm main;
                using (App app = StartOn(Open(fixture), out main))
                {
                    // The flags in the arrays below follow the order of these names.
                    string[] tasks = { "restoreFilesToolStripMenuItem", "openFileToolStripMenuItem", "propertiesToolStripMenuItem", "recoverMailToolStripMenuItem", "viewInOutlookToolStripMenuItem", "forwardToolStripMenuItem" };
                    Func<bool[]> enabledTasks = () =>
                    {
                        app.Open(Item(main, "taskToolStripMenuItem"));
                        return app.Do(() => tasks.Select(t => Item(main, t).Enabled).ToArray());
                    };
                    string[] views = { "versionsToolStripMenuItem", "deletedMessagesToolStripMenuItem", "readingPaneToolStripMenuItem" };
                    Func<bool[]> enabledViews = () =>
                    {
                        app.Open(Item(main, "viewToolStripMenuItem"));
                        return app.Do(() => views.Select(t => Item(main, t).Enabled).ToArray());
                    };
                    Control files = App.Get<Control>(main, "fileRestoreView");

                    // With nothing selected or checked, every task and view item is disabled.
                    Assert.Equal(new[] { false, false, false, false, false, false }, enabledTasks());
                    Assert.Equal(new[] { false, false, false }, enabledViews());
                    Select(app, files, "C_2.v2i/docs");
                    // A selected folder enables nothing. A selected file enables Open and
                    // Properties, and Versions only in the files view.
                    Assert.Equal(new[] { false, false, false, false, false, false }, enabledTasks());
                    Select(app, files, "C_2.v2i/docs/a.txt");
                    Assert.Equal(new[] { false, true, true, false, false, false }, enabledTasks());
                    Assert.Equal(new[] { true, false, false }, enabledViews());
                    Check(app, files, "C_2.v2i/docs/sub/b.txt");
                    // Restore needs a checked file; the selected a.txt keeps Open and Properties
                    // on.
                    Assert.Equal(new[] { true, true, true, false, false, false }, enabledTasks());

                    app.Click(Item(main, "sharePointToolStripMenuItem"));
                    app.WaitUntil(() => OpenTests.Tree(App.Get<Control>(main, "sharePointRestoreView")).Nodes.Count > 0);
                    // After switching areas, all tasks start off again. Selecting a document there
                    // enables Open and Properties, while Versions stays off.
                    Assert.Equal(new[] { false, false, false, false, false, false }, enabledTasks());
                    Select(app, App.Get<Control>(main, "sharePointRestoreView"), "Team/Shared/budget.xlsx");
                    Assert.Equal(new[] { false, true, true, false, false, false }, enabledTasks());
                    Assert.Equal(new[] { false, false, false }, enabledViews());
                }
            }
        }
    }
}
