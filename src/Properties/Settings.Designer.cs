using System.Configuration;

namespace ItemRT_Editor.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool upgrade
        {
            get { return (bool)this["upgrade"]; }
            set { this["upgrade"] = value; }
        }

        [UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [DefaultSettingValue("50")]
        public double WindowTop
        {
            get { return (double)this["WindowTop"]; }
            set { this["WindowTop"] = value; }
        }

        [UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [DefaultSettingValue("50")]
        public double WindowLeft
        {
            get { return (double)this["WindowLeft"]; }
            set { this["WindowLeft"] = value; }
        }

        [UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [DefaultSettingValue("450")]
        public double WindowHeight
        {
            get { return (double)this["WindowHeight"]; }
            set { this["WindowHeight"] = value; }
        }

        [UserScopedSetting]
        [System.Diagnostics.DebuggerNonUserCode]
        [DefaultSettingValue("900")]
        public double WindowWidth
        {
            get { return (double)this["WindowWidth"]; }
            set { this["WindowWidth"] = value; }
        }
    }
}
