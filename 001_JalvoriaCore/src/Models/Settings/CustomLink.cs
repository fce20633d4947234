namespace Jalvoria.Core.Models.Settings
{
    /// <summary>
    /// A configurable link of the app settings and the partner home page. Icon is a font glyph for
    /// menus, Image a picture URL for the home page tiles.
    /// </summary>
    public class CustomLink
    {
        public CustomLink()
        {
            Id = string.Empty;
            Text = string.Empty;
            Url = string.Empty;
            Icon = string.Empty;
            Image = string.Empty;
        }

        public string Id { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
        public string Icon { get; set; }
        public string Image { get; set; }
        public int SortOrder { get; set; }
    }
}
