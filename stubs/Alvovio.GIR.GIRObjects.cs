// Stand-in for the maker's Alvovio.GIR.GIRObjects: the product details, the two licence checks,
// which always refuse (a test's own call alone sets another state), and the Outlook check.
namespace Alvovio.GIR.GIRObjects
{
    using System;
    using System.IO;
    using System.Reflection;

    public class ProductInfo
    {
        internal ProductInfo(Assembly assembly)
        {
            AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            AssemblyDescriptionAttribute description = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
            AssemblyCompanyAttribute company = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute));
            this.Name = product != null ? product.Product : assembly.GetName().Name;
            this.Description = description != null ? description.Description : this.Name;
            this.Company = company != null ? company.Company : string.Empty;
            this.Version = assembly.GetName().Version.ToString();
            this.InstallPath = Path.GetDirectoryName(assembly.Location);
            this.InstallationDate = File.GetLastWriteTime(assembly.Location).ToShortDateString();
            this.License = string.Empty;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Company { get; private set; }

        public string Version { get; private set; }

        public string InstallationDate { get; private set; }

        public string InstallPath { get; private set; }

        public string License { get; set; }
    }

    public enum BESRLicense
    {
        NotActivated,
        Licensed,
        Evaluation,
        Trial,
        Expired
    }

    /// <summary>The product licence: not activated, whatever the machine holds.</summary>
    public static class LicenseController
    {
        private static BESRLicense license = BESRLicense.NotActivated;
        private static string serialNumber = string.Empty;
        private static int evaluationDaysLeft;

        /// <summary>For tests only: the licence state that the checks below report.</summary>
        public static void SetLicenseForTest(BESRLicense kind, string serial, int daysLeft)
        {
            license = kind;
            serialNumber = serial;
            evaluationDaysLeft = daysLeft;
        }

        public static bool IsBESRLicensed()
        {
            return license == BESRLicense.Licensed;
        }

        public static BESRLicense GetBESRLicense()
        {
            return license;
        }

        public static string GetBESRLicenseSerialNumber()
        {
            return serialNumber;
        }

        public static int GetBESRDaysLeftInEvaluation()
        {
            return evaluationDaysLeft;
        }
    }

    public enum RTCFileStatus
    {
        FileNotFound,
        FileCorrupted,
        FileValid
    }

    /// <summary>The licence file that says which restore areas are allowed: never found here.</summary>
    public static class RTCController
    {
        static RTCController()
        {
            RTCFileStatus = RTCFileStatus.FileNotFound;
        }

        public static RTCFileStatus RTCFileStatus { get; private set; }

        public static bool AllowFilesAndFolders { get; private set; }

        public static bool AllowExchangeMail { get; private set; }

        public static bool AllowSharePoint { get; private set; }

        public static bool AllowDedupe { get; private set; }

        /// <summary>For tests only: the status and the areas that the licence file allows.</summary>
        public static void SetRTCForTest(RTCFileStatus status, bool filesAndFolders, bool exchangeMail, bool sharePoint, bool dedupe)
        {
            RTCFileStatus = status;
            AllowFilesAndFolders = filesAndFolders;
            AllowExchangeMail = exchangeMail;
            AllowSharePoint = sharePoint;
            AllowDedupe = dedupe;
        }

        /// <summary>Reads the licence file again; there is none, so the state stays as it is.</summary>
        public static void LoadRTC()
        {
        }
    }

    public static class StartupCheckController
    {
        /// <summary>True when GIR_OUTLOOK names the program that stands in for Outlook.</summary>
        public static bool IsOutlookInstalled()
        {
            string outlook = Environment.GetEnvironmentVariable("GIR_OUTLOOK");
            return !string.IsNullOrEmpty(outlook) && File.Exists(outlook);
        }
    }
}
