// Stands in for the UXDivers Grial UI kit: the OnOrientation* markup extensions. Each gives a Binding
// whose value is the one written for the device's current orientation and idiom (phone, tablet,
// desktop), and which follows orientation changes that Device.Info reports.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    /// <summary>
    /// The values of one OnOrientation extension. A value for LandscapeTablet, say, is looked up as
    /// LandscapeTablet, then Landscape, then Default; desktops fall back on the tablet values first.
    /// </summary>
    public abstract class OnOrientationBase<T> : IMarkupExtension<Binding>, IValueConverter
    {
        private readonly Dictionary<string, T> _values = new Dictionary<string, T>();

        public T Default { get => Get(); set => Set(value); }

        public T Portrait { get => Get(); set => Set(value); }

        public T Landscape { get => Get(); set => Set(value); }

        public T PortraitPhone { get => Get(); set => Set(value); }

        public T LandscapePhone { get => Get(); set => Set(value); }

        public T PortraitTablet { get => Get(); set => Set(value); }

        public T LandscapeTablet { get => Get(); set => Set(value); }

        public T PortraitDesktop { get => Get(); set => Set(value); }

        public T LandscapeDesktop { get => Get(); set => Set(value); }

        public Binding ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding(nameof(OrientationSource.IsLandscape), BindingMode.OneWay, this, source: OrientationSource.Instance);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var orientation = (bool)value ? nameof(Landscape) : nameof(Portrait);
            var idioms = Device.Idiom == TargetIdiom.Desktop ? new[] { "Desktop", "Tablet" }
                : Device.Idiom == TargetIdiom.Tablet ? new[] { "Tablet" }
                : new[] { "Phone" };
            foreach (var idiom in idioms)
            {
                if (_values.TryGetValue(orientation + idiom, out var specific))
                {
                    return specific;
                }
            }
            if (_values.TryGetValue(orientation, out var general) || _values.TryGetValue(nameof(Default), out general))
            {
                return general;
            }
            return default(T);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private T Get([CallerMemberName] string name = null)
        {
            return _values.TryGetValue(name, out var value) ? value : default(T);
        }

        private void Set(T value, [CallerMemberName] string name = null)
        {
            _values[name] = value;
        }
    }

    [ContentProperty(nameof(Default))]
    public class OnOrientation : OnOrientationBase<object>
    {
    }

    public class OnOrientationDouble : OnOrientationBase<double>
    {
    }

    public class OnOrientationInt : OnOrientationBase<int>
    {
    }

    public class OnOrientationThickness : OnOrientationBase<Thickness>
    {
    }

    public class OnOrientationLayoutOptions : OnOrientationBase<LayoutOptions>
    {
    }

    /// <summary>
    /// The binding source of the OnOrientation extensions: whether the device is in landscape, from
    /// Device.Info, raising PropertyChanged when that changes.
    /// </summary>
    internal sealed class OrientationSource : INotifyPropertyChanged
    {
        private static OrientationSource _instance;

        private OrientationSource()
        {
            Device.Info.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Device.Info.CurrentOrientation))
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLandscape)));
                }
            };
        }

        public static OrientationSource Instance => _instance ?? (_instance = new OrientationSource());

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsLandscape => Device.Info.CurrentOrientation.IsLandscape();
    }
}
