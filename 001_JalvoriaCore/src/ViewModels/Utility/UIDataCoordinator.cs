/*
 * Tells whoever listens (the root view) that a menu entry was picked; the root view opens its menu
 * when the entry points at it.
 */
using System;

namespace Jalvoria.Core.ViewModels.Utility
{
    public static class UIDataCoordinator
    {
        public static event EventHandler<SampleEventArgs> SampleSelected;
    }
}
