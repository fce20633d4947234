/*
 * Event arguments that carry one new UIDataItem sample to a handler. The sample is fixed at
 * construction and can only be read afterwards.
 */
using System;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Services;
using Plugin.Media.Abstractions;
using Jalvoria.Core.Helpers;
using System.Security.Cryptography.X509Certificates;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class SampleEventArgs : EventArgs
    {
        public SampleEventArgs(UIDataItem newSample)
        {
            Sample = newSample;
        }

        public UIDataItem Sample { get; }
    }
}
