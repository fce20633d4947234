/*
 * Tells whoever listens (the root view) that a menu entry was picked: SelectSample raises
 * SampleSelected with that entry, and the root view opens its menu when the entry points at it.
 */
using System;

namespace Jalvoria.Core.ViewModels.Utility
{
    public static class UIDataCoordinator
    {
        public static event EventHandler<SampleEventArgs> SampleSelected;

        public static void SelectSample(object sender, UIDataItem sample)
        {
            SampleSelected?.Invoke(sender, new SampleEventArgs(sample));
        }
    }
}
