using System;
using System.Windows.Forms;
using System.Drawing;
using Alvovio.GIR.GIRObjects;
using Alvovio.UI.Forms;
using Alvovio.GIR.UIControl;
using Alvovio.VPro.VProUI;
using Alvovio.GIR.MessageObjectProcessor;

namespace Alvovio.GIR.GranularRestore
{
    /// <summary>
    /// AboutDlg - displays the About dialog.
    /// </summary>
    public partial class AboutDlg : AboutBox
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AboutDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Populates the product information into the information array.
        /// </summary>
        private void PopulateProductInfo()
        {
            ProductInfo productInfo = GlobalSettings.Instance.ProductInfo;

            if (LicenseController.IsBESRLicensed())
            {
                productInfo.License = GetActivatedLicenseString(LicenseController.GetBESRLicenseSerialNumber());
            }
            else
            {
                switch (LicenseController.GetBESRLicense())
                {
                    case BESRLicense.NotActivated:
                        productInfo.License = Properties.Resources.NotActivated;
                        break;

                    case BESRLicense.Evaluation:
                        int daysLeft = LicenseController.GetBESRDaysLeftInEvaluation();
                        // The remaining evaluation days are passed as the format argument of the
                        // Trial text.
                        productInfo.License = String.Format(Properties.Resources.Trial, daysLeft);
                        break;

                    case BESRLicense.Expired:
                        productInfo.License = Properties.Resources.LicenseExpired;
                        break;

                    // Any other license state leaves the existing License text unchanged.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Localizes the display text for the dialog.
        /// </summary>
        public override void LocalizeText()
        {
            // The base runs first so that the assignments below override its texts.
            base.LocalizeText();
            
            this.Text = Properties.Resources.AboutBoxTitle;

            ProductInfo productInfo = GlobalSettings.Instance.ProductInfo;
            
            // Check if liveupdate client interface is installed and initalize correctly
            try
            {
                // Any failure while probing the updater hides the button instead of failing
                // localization.
                AboutBoxLiveUpdateButton.Visible = LiveUpdate.IsLiveUpdateInstalled;
            }
            catch (Exception)
            {
                AboutBoxLiveUpdateButton.Visible = false;
            }

            // The support button takes the license agreement button's slot. It is hidden below, so
            // the Live Update button, moved to the same slot, is the only one shown there.
            AboutBoxSupportButton.Location = AboutBoxLicAgreementButton.Location;

            // A subscription is added on every call, so this method must run only once per dialog,
            // or one click launches the updater several times.
            AboutBoxLiveUpdateButton.Click += OnLiveUpdateButtonClick;

            // Hiding unecessary buttons
            AboutBoxLicAgreementButton.Visible = false;
            AboutBoxPurchaseButton.Visible = false;
            AboutBoxCopyInfoButton.Visible = false;

            // Changing the text of the support button and hiding it
            AboutBoxSupportButton.Text = Properties.Resources.PROGRAM_HELP_SUPPORT;
            AboutBoxSupportButton.Visible = false;

            // Moving the Live Update button to its right location
            AboutBoxLiveUpdateButton.Location = AboutBoxLicAgreementButton.Location;

            // Get rid of the Icons in the list item
            AboutBoxListView.SmallImageList = null;

            // Cleaning the list
            AboutBoxListView.Columns.Clear();
            // The column widths are 450 and 100 pixels.
            AboutBoxListView.Columns.Add(Properties.Resources.COL_NAME, 450);		
            AboutBoxListView.Columns.Add(Properties.Resources.COL_FEATURE_VERSION, 100);
            AboutBoxListView.Items.Clear();
            // Display the product name and version number
            ListViewItem lvi = new ListViewItem(GlobalSettings.Instance.ProductInfo.Name);
            lvi.SubItems.Add(GlobalSettings.Instance.ProductInfo.Version);
            ModuleInfo module = new ModuleInfo(null, productInfo.Description, productInfo.Version, String.Empty,
                                                    productInfo.Description, productInfo.Company, productInfo.InstallationDate, productInfo.InstallPath,
                                                    productInfo.License, true);
            // The item's Tag carries the full module details, with the license text as it stands
            // now.
            lvi.Tag = module;
            AboutBoxListView.Items.Add(lvi);

            // Set the product icon
            ProductIcon = Properties.Resources.ProductIcon48;

            ProductNameText = GlobalSettings.Instance.ProductInfo.Description;
            ProductNameImage = Properties.Resources.AboutLogo;
            CopyrightString = Properties.Resources.CopyRightMessage;
            SupportURL = Properties.Resources.TechSupportUrl;
            ProductIcon = Properties.Resources.ProductIcon48;
        }

        /// <summary>
        /// Check if High Contrast display is on
        /// </summary>
        private void HighContrast()
        {
            // Check HighContrast display
            if (SystemInformation.HighContrast)
            {
                BackColor = Color.Black;
            }

        }

        /// <summary>
        /// Formats the license string to add the activated license string and the license serial number.
        /// </summary>
        /// <param name="licenseSerialNumber">BESR License Serial Number.</param>
        /// <returns>Formatted string.</returns>
        private string GetActivatedLicenseString(string licenseSerialNumber)
        {
            // Splits the serial into groups of 2, 4, 4 and 6 characters, so it needs at least 16
            // characters; for example "ABCDEFGHIJKLMNOP" becomes "AB-CDEF-GHIJ-KLMNOP". Characters
            // past the sixteenth are dropped, and a shorter serial throws
            // ArgumentOutOfRangeException.
            string formattedLicenseSerialNumber = licenseSerialNumber.Substring(0, 2) + "-" + licenseSerialNumber.Substring(2, 4) + "-" + licenseSerialNumber.Substring(6, 4) + "-" + licenseSerialNumber.Substring(10, 6);
            return (Properties.Resources.Activated + " (" + formattedLicenseSerialNumber + ")");
        }

        #region Event Handler Routines
        /// <summary>
        /// Occurs when the dialog is loaded.
        /// Sets the dialog icon, fills in the license information and
        /// routes the support button to the help dialog.
        /// </summary>
        /// <param name="sender">Event sender </param>
        /// <param name="e">Event data</param>
        private void OnAboutDlgLoad(object sender, EventArgs e)
        {
            try
            {
                this.Icon = Alvovio.GIR.GranularRestore.Properties.Resources.App;
                // If this throws, for example on a short serial, the catch shows the error and the
                // handler swap below never runs.
                PopulateProductInfo();

                // Replace the base support button handler with the help handler
                AboutBoxSupportButton.Click -= this.OnClickSupportButton;
                AboutBoxSupportButton.Click += OnHelpClick;
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Occurs when the Help button is clicked on.
        /// Shows the user assistance dialog.
        /// </summary>
        /// <param name="sender">Event sender </param>
        /// <param name="e">Event data</param>
        private void OnHelpClick(object sender, EventArgs e)
        {
            try
            {
                using (DlgUserAssistance dlg = new DlgUserAssistance())
                {
                    dlg.Icon = this.Icon;
                    dlg.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                ErrBox.Show(ex);
            }
        }

        /// <summary>
        /// Occurs when the LiveUpdate button is clicked on.
        /// Launches the LiveUpdate executable.
        /// </summary>
        /// <param name="sender">Event sender </param>
        /// <param name="e">Event data</param>
        private void OnLiveUpdateButtonClick(object sender, EventArgs e)
        {
            try
            {
                // A false return means the launch failed. An exception is reported as the updater
                // not being installed.
                if (LiveUpdate.LaunchLiveUpdateApplication() == false)
                {
                    ErrBox.Show(GlobalSettings.Instance.ProductInfo.Name, Properties.Resources.LiveUpdateFailed);                    
                }
            }
            catch (Exception)
            {
                ErrBox.Show(GlobalSettings.Instance.ProductInfo.Name, Properties.Resources.LiveUpdateNotFound);                  
            }
        }
        #endregion
    }
}
