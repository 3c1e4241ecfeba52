// Stand-in for the maker's BaseDialogView form (Alvovio.GIR.UIControl): a dialog with a content
// area over a bar holding OK and Cancel.
namespace Alvovio.GIR.UIControl
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    public class ButtonBar : FlowLayoutPanel
    {
        public void SetAutoResize508Button(Button button, bool autoResize)
        {
            button.AutoSize = autoResize;
        }
    }

    public class BaseDialogView : Form
    {
        protected Panel ContentArea;
        protected ButtonBar BaseButtonBar;
        protected Button okButton;
        protected Button cancelButton;

        public BaseDialogView()
        {
            this.ContentArea = new Panel { Name = "ContentArea", Dock = DockStyle.Fill };
            this.BaseButtonBar = new ButtonBar { Name = "BaseButtonBar", Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            this.okButton = new Button { Name = "okButton", Text = "OK" };
            this.cancelButton = new Button { Name = "cancelButton", Text = "Cancel" };
            this.BaseButtonBar.Controls.Add(this.cancelButton);
            this.BaseButtonBar.Controls.Add(this.okButton);
            this.Controls.Add(this.ContentArea);
            this.Controls.Add(this.BaseButtonBar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.okButton.Click += (sender, e) => this.OnOkClick(sender, e);
        }

        protected virtual void Localize()
        {
        }

        protected virtual void HighContrast()
        {
        }

        protected virtual void OnOkClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        protected override void OnLoad(EventArgs e)
        {
            this.Localize();
            if (SystemInformation.HighContrast)
            {
                this.HighContrast();
            }
            base.OnLoad(e);
        }

        /// <summary>True when the folder of the path exists.</summary>
        protected bool IsValidDirectory(string path)
        {
            try
            {
                return Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path)));
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
            {
                return false;
            }
        }

        protected bool IsValidUNCPath(string path)
        {
            return UIControlUtil.IsValidUNCPath(path, this.Handle);
        }
    }
}
