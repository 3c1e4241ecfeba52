// Stand-in for the maker's Alvovio.UI.Forms library: the About box base form, the error alert and
// the short-name attribute, as plain WinForms.
namespace Alvovio.UI.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Alvovio.GIR.UIControl;

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ProductShortName : Attribute
    {
        public ProductShortName(string shortName)
        {
            this.ShortName = shortName;
        }

        public string ShortName { get; private set; }
    }

    public static class AlertDialog
    {
        public static void ShowError(string title, string message, Exception ex, IWin32Window owner)
        {
            MessageForm.Show(message, title, MessageBoxButtons.OK);
        }
    }

    /// <summary>The details of a product or module that the About box lists.</summary>
    public class ModuleInfo
    {
        private readonly string details;

        public ModuleInfo(Image icon, string name, string version, string build, string description, string company,
            string installationDate, string installPath, string license, bool isProduct)
        {
            this.details = string.Join(Environment.NewLine, new[]
            {
                name, "Version: " + version, "Company: " + company, "Installed: " + installationDate,
                "Folder: " + installPath, "License: " + license
            });
        }

        public override string ToString()
        {
            return this.details;
        }
    }

    /// <summary>
    /// The About box: icon, logo, product name, copyright, a list of products and the details of
    /// the chosen one. LocalizeText runs once, after the Load handlers.
    /// </summary>
    public class AboutBox : Form
    {
        protected Button AboutBoxLicAgreementButton = new Button { Text = "License Agreement", Bounds = new Rectangle(12, 362, 120, 26) };
        protected Button AboutBoxSupportButton = new Button { Text = "Support", Bounds = new Rectangle(138, 362, 90, 26) };
        protected Button AboutBoxPurchaseButton = new Button { Text = "Purchase", Bounds = new Rectangle(234, 362, 90, 26) };
        protected Button AboutBoxCopyInfoButton = new Button { Text = "Copy Info", Bounds = new Rectangle(330, 362, 90, 26) };
        protected Button AboutBoxLiveUpdateButton = new Button { Text = "LiveUpdate", Bounds = new Rectangle(330, 362, 90, 26) };
        protected ListView AboutBoxListView = new ListView { Bounds = new Rectangle(12, 120, 536, 110), View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        private readonly PictureBox iconBox = new PictureBox { Bounds = new Rectangle(12, 12, 48, 48), SizeMode = PictureBoxSizeMode.Zoom };
        private readonly PictureBox logoBox = new PictureBox { Bounds = new Rectangle(72, 12, 200, 48), SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Label productNameLabel = new Label { Name = "productNameLabel", Bounds = new Rectangle(12, 68, 536, 20), Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label copyrightLabel = new Label { Name = "copyrightLabel", Bounds = new Rectangle(12, 92, 536, 20) };
        private readonly TextBox detailsTextBox = new TextBox { Name = "detailsTextBox", Bounds = new Rectangle(12, 238, 536, 116), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly Button closeButton = new Button { Text = "OK", Bounds = new Rectangle(458, 362, 90, 26), DialogResult = DialogResult.OK };

        public AboutBox()
        {
            this.ClientSize = new Size(560, 400);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = this.CancelButton = this.closeButton;
            this.Controls.AddRange(new Control[]
            {
                this.iconBox, this.logoBox, this.productNameLabel, this.copyrightLabel, this.AboutBoxListView, this.detailsTextBox,
                this.AboutBoxLicAgreementButton, this.AboutBoxSupportButton, this.AboutBoxPurchaseButton,
                this.AboutBoxCopyInfoButton, this.AboutBoxLiveUpdateButton, this.closeButton
            });
            this.AboutBoxSupportButton.Click += this.OnClickSupportButton;
            this.AboutBoxListView.SelectedIndexChanged += (sender, e) => this.detailsTextBox.Text =
                this.AboutBoxListView.SelectedItems.Count > 0 ? Convert.ToString(this.AboutBoxListView.SelectedItems[0].Tag) : string.Empty;
        }

        public string Caption { get; set; }

        public Image ProductIcon
        {
            get { return this.iconBox.Image; }
            set { this.iconBox.Image = value; }
        }

        public Image ProductNameImage
        {
            get { return this.logoBox.Image; }
            set { this.logoBox.Image = value; }
        }

        public string ProductNameText
        {
            get { return this.productNameLabel.Text; }
            set { this.productNameLabel.Text = value; }
        }

        public string CopyrightString
        {
            get { return this.copyrightLabel.Text; }
            set { this.copyrightLabel.Text = value; }
        }

        public string SupportURL { get; set; }

        public virtual void LocalizeText()
        {
            this.Text = "About";
        }

        protected void OnClickSupportButton(object sender, EventArgs e)
        {
            DefaultProgram.Open(this.SupportURL);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.LocalizeText();
            if (this.AboutBoxListView.Items.Count > 0)
            {
                this.AboutBoxListView.Items[0].Selected = true;
            }
        }
    }
}
