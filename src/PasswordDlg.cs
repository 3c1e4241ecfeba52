/*
 * A modal prompt for the password of a V2iFile recovery point, checked against that image before
 * the dialog closes with OK. The constructor stores the image, and the Shown handler then shows
 * its file name. Clicking OK or pressing Enter in the password box both go through
 * IsPasswordValid, which asks the image to verify the typed text. KeyDown records whether the key
 * was Enter, and the KeyPress that follows acts on that flag. The caller reads the accepted text
 * through GetPassword.
 */
namespace Alvovio.GIR.GranularRestore
{
    using Alvovio.GIR.MessageObjectProcessor;
    using Alvovio.GIR.UIControl;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class PasswordDlg : BaseDialogView
    {
        private IContainer components;
        /// <summary>
        /// Set by KeyDown for every key and read by the KeyPress that follows, because
        /// KeyPressEventArgs carries only the character, not the key code.
        /// </summary>
        private bool isEnterKeyPressed;
        private Label imageFileLabel;
        private Label imageFileLabelValue;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Label promptLabel;
        private V2iFile recoveryPoint;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(PasswordDlg));
            this.promptLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.imageFileLabel = new Label();
            this.imageFileLabelValue = new Label();
            base.BaseButtonBar.SuspendLayout();
            base.ContentArea.SuspendLayout();
            base.SuspendLayout();
            base.BaseButtonBar.SetAutoResize508Button(this.cancelButton, true);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            manager.ApplyResources(this.cancelButton, "cancelButton");
            base.BaseButtonBar.SetAutoResize508Button(this.okButton, true);
            manager.ApplyResources(this.okButton, "okButton");
            manager.ApplyResources(base.BaseButtonBar, "BaseButtonBar");
            base.ContentArea.Controls.Add(this.promptLabel);
            base.ContentArea.Controls.Add(this.imageFileLabelValue);
            base.ContentArea.Controls.Add(this.imageFileLabel);
            base.ContentArea.Controls.Add(this.passwordLabel);
            base.ContentArea.Controls.Add(this.passwordTextBox);
            manager.ApplyResources(base.ContentArea, "ContentArea");
            manager.ApplyResources(this.promptLabel, "promptLabel");
            this.promptLabel.BackColor = Color.White;
            this.promptLabel.Name = "promptLabel";
            manager.ApplyResources(this.passwordTextBox, "passwordTextBox");
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.TextChanged += new EventHandler(this.OnPasswordTextChanged);
            this.passwordTextBox.KeyDown += new KeyEventHandler(this.OnPasswordTextBoxKeyDown);
            this.passwordTextBox.KeyPress += new KeyPressEventHandler(this.OnPasswordTextBoxKeyPress);
            manager.ApplyResources(this.passwordLabel, "passwordLabel");
            this.passwordLabel.Name = "passwordLabel";
            manager.ApplyResources(this.imageFileLabel, "imageFileLabel");
            this.imageFileLabel.Name = "imageFileLabel";
            manager.ApplyResources(this.imageFileLabelValue, "imageFileLabelValue");
            this.imageFileLabelValue.Name = "imageFileLabelValue";
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.CancelButton = this.cancelButton;
            base.Name = "PasswordDlg";
            this.Shown += new EventHandler(this.OnPasswordDlgShown);
            base.BaseButtonBar.ResumeLayout(false);
            base.ContentArea.ResumeLayout(false);
            base.ContentArea.PerformLayout();
            base.ResumeLayout(false);
        }

        public PasswordDlg(V2iFile v2iImage)
        {
            this.InitializeComponent();
            this.recoveryPoint = v2iImage;
        }

        protected override void Localize()
        {
            this.okButton.Text = Properties.Resources.OKText;
            this.cancelButton.Text = Properties.Resources.CancelText;
        }

        /// <summary>
        /// Returns whatever text is in the box, whether or not it was verified, so a caller should
        /// read it only after an OK result.
        /// </summary>
        public string GetPassword()
        {
            return this.passwordTextBox.Text;
        }

        protected override void HighContrast()
        {
            this.BackColor = Color.Black;
            this.promptLabel.BackColor = Color.Black;
            this.imageFileLabel.BackColor = Color.Black;
            this.imageFileLabelValue.BackColor = Color.Black;
            this.passwordLabel.BackColor = Color.Black;
        }

        /// <summary>
        /// On a failed check, OK stays disabled until the text changes, since OnPasswordTextChanged
        /// turns it back on. The text is selected so that retyping replaces it.
        /// </summary>
        private bool IsPasswordValid()
        {
            base.Cursor = Cursors.WaitCursor;
            if (!this.recoveryPoint.VerifyPassword(this.passwordTextBox.Text))
            {
                base.Cursor = Cursors.Default;
                this.okButton.Enabled = false;
                ErrBox.Show(Properties.Resources.InvalidPassword);
                this.passwordTextBox.Focus();
                this.passwordTextBox.SelectAll();
                return false;
            }
            base.Cursor = Cursors.Default;
            return true;
        }

        private void OnPasswordTextChanged(object sender, EventArgs e)
        {
            try
            {
                this.okButton.Enabled = true;
            }
            catch (Exception exception)
            {
                ErrBox.Show(exception);
            }
        }

        private void OnPasswordTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                this.isEnterKeyPressed = e.KeyCode == Keys.Return;
            }
            catch (Exception exception)
            {
                ErrBox.Show(exception);
            }
        }

        private void OnPasswordTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // An empty box makes Enter do nothing. Unlike OnOkClick, it shows no
                // empty-password message and leaves the key unhandled.
                if (this.isEnterKeyPressed && !string.IsNullOrEmpty(this.passwordTextBox.Text))
                {
                    // Marking the key handled keeps the Enter character from reaching the text
                    // box.
                    e.Handled = true;
                    if (this.IsPasswordValid())
                    {
                        base.DialogResult = DialogResult.OK;
                        base.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                ErrBox.Show(exception);
            }
        }

        private void OnPasswordDlgShown(object sender, EventArgs e)
        {
            try
            {
                // Only the last path segment is shown. For example, a Name of dir\img.v2i displays
                // img.v2i.
                this.imageFileLabelValue.Text = Path.GetFileName(this.recoveryPoint.Name);
            }
            catch (Exception exception)
            {
                ErrBox.Show(exception);
            }
        }

        protected override void OnOkClick(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(this.passwordTextBox.Text))
                {
                    ErrBox.Show(Properties.Resources.EmptyPassword);
                }
                else if (this.IsPasswordValid())
                {
                    base.DialogResult = DialogResult.OK;
                    base.Close();
                }
            }
            catch (Exception exception)
            {
                ErrBox.Show(exception);
            }
        }
    }
}
