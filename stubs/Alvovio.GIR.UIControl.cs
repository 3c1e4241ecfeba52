// Stand-in for the maker's Alvovio.GIR.UIControl library: message boxes, the share check, the
// computer list and the recent-file menu, as plain WinForms.
namespace Alvovio.GIR.UIControl
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>The message box that every stand-in shows: a label and the buttons asked for.</summary>
    internal class MessageForm : Form
    {
        private MessageForm(string message, string caption, MessageBoxButtons buttons)
        {
            this.Text = string.IsNullOrEmpty(caption) ? Application.ProductName : caption;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            Label label = new Label { Name = "messageLabel", Text = message, AutoSize = true, MaximumSize = new Size(420, 0), Location = new Point(12, 12) };
            Size textSize = label.GetPreferredSize(new Size(420, 0));
            this.ClientSize = new Size(Math.Max(textSize.Width + 24, 280), textSize.Height + 70);
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            this.Controls.Add(label);
            this.Controls.Add(buttonPanel);

            // Right to left: Cancel, when asked for, stands right of OK.
            foreach (DialogResult result in buttons == MessageBoxButtons.OKCancel ? new[] { DialogResult.Cancel, DialogResult.OK } : new[] { DialogResult.OK })
            {
                Button button = new Button { Text = result.ToString(), DialogResult = result };
                buttonPanel.Controls.Add(button);
                this.AcceptButton = button;
                this.CancelButton = this.CancelButton ?? button;
            }
        }

        internal static DialogResult Show(string message, string caption, MessageBoxButtons buttons)
        {
            using (MessageForm form = new MessageForm(message, caption, buttons))
            {
                return form.ShowDialog(Form.ActiveForm);
            }
        }
    }

    /// <summary>
    /// Opens a file or web address with the desktop's default program (xdg-open). Mono's own
    /// shell execute does not start it here.
    /// </summary>
    internal static class DefaultProgram
    {
        internal static void Open(string target)
        {
            Process.Start(new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false }).Dispose();
        }
    }

    public static class ErrBox
    {
        public static void Show(string message)
        {
            MessageForm.Show(message, null, MessageBoxButtons.OK);
        }

        public static void Show(string caption, string message)
        {
            MessageForm.Show(message, caption, MessageBoxButtons.OK);
        }

        public static void Show(Exception ex)
        {
            MessageForm.Show(ex.Message, null, MessageBoxButtons.OK);
        }
    }

    public static class MsgBox
    {
        public static DialogResult Show(string message)
        {
            return MessageForm.Show(message, null, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageForm.Show(message, caption, buttons);
        }
    }

    public enum ErrorList
    {
        OutlookConnectionLost
    }

    public static class ErrorDlg
    {
        public static void ShowErrorDlg(ErrorList error)
        {
            MessageForm.Show("The connection to Outlook was lost. Outlook must be installed to restore Exchange mail.", null, MessageBoxButtons.OK);
        }
    }

    public static class UIControlUtil
    {
        /// <summary>True when the folder (a network share or not) can be reached.</summary>
        public static bool IsValidUNCPath(string path, IntPtr owner)
        {
            return Directory.Exists(path);
        }
    }

    public class CustomDataGridView : DataGridView
    {
    }

    public class MruStripMenu
    {
        public delegate void ClickedHandler(int number, string filename);
    }

    /// <summary>The recent files, kept under a registry key, as items of a menu item.</summary>
    public class MruStripMenuInline : MruStripMenu
    {
        private const int MaxEntries = 4;
        private readonly ToolStripMenuItem menuItem;
        private readonly ClickedHandler clickedHandler;
        private readonly string registryKeyName;
        private readonly List<string> files = new List<string>();

        public MruStripMenuInline(ToolStripMenuItem menuItem, ClickedHandler clickedHandler, string registryKeyName)
        {
            this.menuItem = menuItem;
            this.clickedHandler = clickedHandler;
            this.registryKeyName = registryKeyName;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKeyName))
            {
                for (int i = 1; key != null && i <= MaxEntries; i++)
                {
                    string file = key.GetValue("File" + i) as string;
                    if (!string.IsNullOrEmpty(file))
                    {
                        this.files.Add(file);
                    }
                }
            }
            this.RebuildMenu();
        }

        public int NumEntries
        {
            get { return this.files.Count; }
        }

        public void AddMRUMenuItem(string filename)
        {
            this.files.RemoveAll(f => string.Equals(f, filename, StringComparison.OrdinalIgnoreCase));
            this.files.Insert(0, filename);
            if (this.files.Count > MaxEntries)
            {
                this.files.RemoveAt(MaxEntries);
            }
            this.RebuildMenu();
        }

        public void SetMenuAsFirstItem(int number)
        {
            string file = this.files[number];
            this.files.RemoveAt(number);
            this.files.Insert(0, file);
            this.RebuildMenu();
        }

        public void SaveToRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(this.registryKeyName))
            {
                for (int i = 1; i <= MaxEntries; i++)
                {
                    key.SetValue("File" + i, i <= this.files.Count ? this.files[i - 1] : string.Empty);
                }
            }
        }

        private void RebuildMenu()
        {
            this.menuItem.DropDownItems.Clear();
            for (int i = 0; i < this.files.Count; i++)
            {
                int number = i;
                ToolStripMenuItem item = new ToolStripMenuItem(string.Format("&{0} {1}", i + 1, this.files[i]));
                item.Click += (sender, e) => this.clickedHandler(number, this.files[number]);
                this.menuItem.DropDownItems.Add(item);
            }
        }
    }
}
