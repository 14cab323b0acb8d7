using System.Configuration;

namespace Nova.Properties
{
    /// <summary>
    /// The user's settings, kept between runs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>The main-menu map, whose raw data other maps point into.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string MainmenuPath
        {
            get { return (string)this["MainmenuPath"]; }
            set { this["MainmenuPath"] = value; }
        }

        /// <summary>The shared map, whose raw data other maps point into.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SharedPath
        {
            get { return (string)this["SharedPath"]; }
            set { this["SharedPath"] = value; }
        }

        /// <summary>The chosen plugin folder, used when UsePlugins is on.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PluginPath
        {
            get { return (string)this["PluginPath"]; }
            set { this["PluginPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UsePlugins
        {
            get { return (bool)this["UsePlugins"]; }
            set { this["UsePlugins"] = value; }
        }
    }
}
