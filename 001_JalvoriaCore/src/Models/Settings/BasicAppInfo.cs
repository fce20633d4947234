/*
 * The app's name and description inside AppSetting; both start as empty strings, not null.
 */
namespace Jalvoria.Core.Models.Settings
{
    public class BasicAppInfo
    {
        public BasicAppInfo()
        {
            Name = string.Empty;
            Description = string.Empty;
        }

        public string Name { get; set; }
        public string Description { get; set; }
    }
}
