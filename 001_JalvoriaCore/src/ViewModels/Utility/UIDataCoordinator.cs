/*
 * Holds the SampleSelected event, to which the root view subscribes (it opens its menu for an entry
 * that points at it); nothing in the app raises it.
 */
using System;

namespace Jalvoria.Core.ViewModels.Utility
{
    public static class UIDataCoordinator
    {
        public static event EventHandler<SampleEventArgs> SampleSelected;
    }
}
