/*
 * Describes one home-screen tile: a titled, coloured card with up to two actions. Each action has
 * its own label, icon glyph, enabled flag, text colour and target view-model type, and single
 * tiles fill only the first action.
 */
namespace Jalvoria.Core.ViewModels.Navigation
{
    using System;

    public class HomeMenuItem
    {
        public string Title { get; set; }
        public string BackgroundImage { get; set; }
        public string BackgroundColor { get; set; } = "#398E3B";
        public bool IsSingle { get; set; }
        public string ItemTitle1 { get; set; }
        public string ItemIcon1 { get; set; }
        public bool ItemEnabled1 { get; set; }
        public string ItemTextColor1 { get; set; }
        /// <summary>
        /// Holds a type, not an instance, so navigation can open the view model by type.
        /// </summary>
        public Type ItemViewModel1 { get; set; }
        public string ItemTitle2 { get; set; } 
        public string ItemIcon2 { get; set; } 
        public bool ItemEnabled2 { get; set; }
        public string ItemTextColor2 { get; set; }
        public Type ItemViewModel2 { get; set; }
    }
}
