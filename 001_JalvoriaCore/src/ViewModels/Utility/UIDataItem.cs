/*
 * One entry of the main and profile menus (UIDataCategory.UIDataList): its Name, the page or view
 * model it opens (PageType), its background Image and Icon glyph, the IsLanding, IsModal and
 * IsResetReminders flags, a Parameter for the page, and navigationData, a string the menu's
 * tap handler passes on (e.g. "ResetReminders"). All are fixed at construction.
 */
using System;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class UIDataItem
    {
        public UIDataItem(
            string name,
            Type pageType,
            string image,
            string icon,
            bool isLanding = false,
            bool isModal = false,
            bool isResetReminders = false,
            object parameter = null,
            string navigationData = null)
        {
            Name = name;
            PageType = pageType;
            Image = image;
            Icon = icon;
            IsLanding = isLanding;
            IsModal = isModal;
            IsResetReminders = isResetReminders;
            Parameter = parameter;
            this.navigationData = navigationData;
        }

        public string Name { get; }

        public Type PageType { get; }

        public string Image { get; }

        public string Icon { get; }

        public bool IsLanding { get; }

        public bool IsModal { get; }

        public bool IsResetReminders { get; }

        public object Parameter { get; }

        public object navigationData { get; }
    }
}
