namespace FreeMP3Merger.Properties
{
    /// <summary>
    /// User settings, saved per user by ApplicationSettingsBase so they last from one run to the
    /// next.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Folder the merged files are written to; "" until the user picks one.
        /// </summary>
        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("")]
        public string DestinationFolder
        {
            get { return (string)this["DestinationFolder"]; }
            set { this["DestinationFolder"] = value; }
        }
    }
}
