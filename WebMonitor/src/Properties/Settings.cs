namespace WebMonitor.Properties
{
    /// <summary>
    /// Настройки приложения из раздела applicationSettings файла Web.config.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Версия RK-сервера: "RK6" или "RK7".
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RK7")]
        public string Platform
        {
            get { return ((string)(this["Platform"])); }
        }

        /// <summary>
        /// true: данные читаются из TestData, без библиотек RK-сервера.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WithoutDllMode
        {
            get { return ((bool)(this["WithoutDllMode"])); }
        }

        /// <summary>
        /// Шкала цен RK7 (степень десяти); пустая строка - шкала по умолчанию.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PriceScale
        {
            get { return ((string)(this["PriceScale"])); }
        }
    }
}
