namespace Alvovio.GIR.GranularRestore.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;

    [CompilerGenerated, GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings) Synchronized(new Settings()));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [DefaultSettingValue("700, 500"), DebuggerNonUserCode, UserScopedSetting]
        public Size AppSize
        {
            get
            {
                return (Size) this["AppSize"];
            }
            set
            {
                this["AppSize"] = value;
            }
        }

        [DebuggerNonUserCode, DefaultSettingValue("True"), UserScopedSetting]
        public bool StatusBarVisible
        {
            get
            {
                return (bool) this["StatusBarVisible"];
            }
            set
            {
                this["StatusBarVisible"] = value;
            }
        }

        [DebuggerNonUserCode, DefaultSettingValue("0"), UserScopedSetting]
        public int UserSelectedTabPageIndex
        {
            get
            {
                return (int) this["UserSelectedTabPageIndex"];
            }
            set
            {
                this["UserSelectedTabPageIndex"] = value;
            }
        }
    }
}
