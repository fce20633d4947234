/*
 * A profile photo's URL and file bytes; Url starts empty, File null.
 */
namespace Jalvoria.Core.Models.Users
{
    public class ProfilePhoto
    {
        public ProfilePhoto()
        {
            Url = string.Empty;
            File = null;
        }

        public string Url { get; set; }
        public byte[] File { get; set; }
    }
}
