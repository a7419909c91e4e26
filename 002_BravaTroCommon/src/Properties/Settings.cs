using System.Configuration;

namespace BravaTro.Common.Properties
{
    /// <summary>
    /// The application's settings. The user-scoped values (working directory, devices, whether
    /// the configuration wizard has run) are saved per user; the service and media addresses are
    /// application-scoped and come from the exe's config.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string WorkingDirectory
        {
            get { return (string)this["WorkingDirectory"]; }
            set { this["WorkingDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsConfigured
        {
            get { return (bool)this["IsConfigured"]; }
            set { this["IsConfigured"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string VideoDevice
        {
            get { return (string)this["VideoDevice"]; }
            set { this["VideoDevice"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string AudioDevice
        {
            get { return (string)this["AudioDevice"]; }
            set { this["AudioDevice"] = value; }
        }

        /// <summary>
        /// Address of the MKService web service.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8780/MKService.asmx")]
        public string ServiceUrl
        {
            get { return (string)this["ServiceUrl"]; }
        }

        /// <summary>
        /// Where the scenario's clips are played from.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8780/video/")]
        public string MediaUrl
        {
            get { return (string)this["MediaUrl"]; }
        }

        /// <summary>
        /// Where the encoder fetches the intro and outro clips from.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:8780/video")]
        public string MediaStoreUrl
        {
            get { return (string)this["MediaStoreUrl"]; }
        }
    }
}
