namespace Jalvoria.Core.Models.Settings
{
    public class AppInitSetting
    {
        /// <summary>
        /// A Helpers.Theme value; 0 keeps the current theme.
        /// </summary>
        public int ThemeName { get; set; }
    }
}
