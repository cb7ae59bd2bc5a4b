/*
 * Exposes one user-scoped string through a single shared instance wrapped by Synchronized for use
 * from several threads; like any ApplicationSettingsBase value, it is written to disk only when
 * Save is called.
 */
using System.Configuration;

namespace IxbeZo.Properties
{
    /// <summary>
    /// 用户设置：关闭时保存的配置文件路径
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentConfig
        {
            get { return (string)this["CurrentConfig"]; }
            set { this["CurrentConfig"] = value; }
        }
    }
}
