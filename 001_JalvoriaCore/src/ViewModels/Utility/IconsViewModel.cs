/*
 * Builds an icon catalogue from the JalvoriaIconsFont constants for a screen bound to IconDetails.
 * LoadIcons reflects over that type, keeps each const field as a name and glyph pair, and sorts
 * the pairs by name. The constructor stores the list with its count and the font family name.
 */
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class IconsViewModel : ViewModelBase
    {
        private IconsFontDetails _iconsDetails;
        public IconsViewModel()
        {
            _iconsDetails = new IconsFontDetails()
            {
                IconsFontFamily = "JalvoriaIconsFont",
                IconsCount = LoadIcons().Count,
                IconsList = LoadIcons()
            };
        }

        public IconsFontDetails IconDetails
        {
            get
            {
                return _iconsDetails;
            }
        }

        private static List<IconsFont> LoadIcons()
        {
            List<IconsFont> iconList = new List<IconsFont>();
            Type type = typeof(JalvoriaIconsFont);
            foreach (var field in type.GetRuntimeFields())
            {
                // IsLiteral together with IsInitOnly false picks const fields only and skips
                // static readonly ones. Every const must be a string or the cast throws. GetValue
                // ignores its argument for static fields.
                if (field.IsLiteral && !field.IsInitOnly)
                {
                    iconList.Add(new IconsFont { Name = field.Name, Icon = (string)field.GetValue(type) });

                }

            }

            iconList = iconList.OrderBy(o => o.Name).ToList();

            return iconList;
        }
    }

    public class IconsFont
    {
        public string Name { get; set; }
        public string Icon { get; set; }


    }

    public class IconsFontDetails
    {
        public List<IconsFont> IconsList { get; set; }
        public string IconsFontFamily { get; set; }

        public int IconsCount { get; set; }
    }
}
