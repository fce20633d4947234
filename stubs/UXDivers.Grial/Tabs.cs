// Stands in for the UXDivers Grial UI kit: TabControl and TabItem. The control shows a strip of one
// button per tab over (or under) the content of the selected tab; tapping a button selects its tab,
// raises TabSelected and runs the tab's TapCommand and Tapped event.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    public enum TabStripPlacement
    {
        Top,
        Bottom
    }

    public class TabSelectedEventArgs : EventArgs
    {
    }

    #region TabItem

    /// <summary>
    /// One tab: its header text, icon and colours, and its content (the ContentView content).
    /// </summary>
    public class TabItem : ContentView
    {
        public static readonly BindableProperty TextProperty = Create<string>(nameof(Text), null);
        public static readonly BindableProperty IconTextProperty = Create<string>(nameof(IconText), null);
        public static readonly BindableProperty IconTextFontFamilyProperty = Create<string>(nameof(IconTextFontFamily), null);
        public static readonly BindableProperty IconTextFontSizeProperty = Create(nameof(IconTextFontSize), -1d);
        public static readonly BindableProperty FontSizeProperty = Create(nameof(FontSize), -1d);
        public static readonly BindableProperty TextColorProperty = Create(nameof(TextColor), Color.Default);
        public static readonly BindableProperty TextColorSelectedProperty = Create(nameof(TextColorSelected), Color.Default);
        public static readonly BindableProperty IconTextColorProperty = Create(nameof(IconTextColor), Color.Default);
        public static readonly BindableProperty IconTextColorSelectedProperty = Create(nameof(IconTextColorSelected), Color.Default);
        public static readonly BindableProperty BadgeTextColorProperty = Create(nameof(BadgeTextColor), Color.Default);
        public static readonly BindableProperty BadgeBackgroundColorProperty = Create(nameof(BadgeBackgroundColor), Color.Default);
        public static readonly BindableProperty TapCommandProperty = Create<ICommand>(nameof(TapCommand), null);
        /// <summary>Whether the tab's header shows in the strip: the tab's content stays when its tab is selected.</summary>
        public static new readonly BindableProperty IsVisibleProperty = Create(nameof(IsVisible), true);

        public event EventHandler Tapped;

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }

        public string IconTextFontFamily { get => (string)GetValue(IconTextFontFamilyProperty); set => SetValue(IconTextFontFamilyProperty, value); }

        public double IconTextFontSize { get => (double)GetValue(IconTextFontSizeProperty); set => SetValue(IconTextFontSizeProperty, value); }

        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

        public Color TextColorSelected { get => (Color)GetValue(TextColorSelectedProperty); set => SetValue(TextColorSelectedProperty, value); }

        public Color IconTextColor { get => (Color)GetValue(IconTextColorProperty); set => SetValue(IconTextColorProperty, value); }

        public Color IconTextColorSelected { get => (Color)GetValue(IconTextColorSelectedProperty); set => SetValue(IconTextColorSelectedProperty, value); }

        public Color BadgeTextColor { get => (Color)GetValue(BadgeTextColorProperty); set => SetValue(BadgeTextColorProperty, value); }

        public Color BadgeBackgroundColor { get => (Color)GetValue(BadgeBackgroundColorProperty); set => SetValue(BadgeBackgroundColorProperty, value); }

        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }

        public new bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }

        internal void OnTapped()
        {
            if (TapCommand != null && TapCommand.CanExecute(null))
            {
                TapCommand.Execute(null);
            }
            Tapped?.Invoke(this, EventArgs.Empty);
        }

        private static BindableProperty Create<T>(string name, T defaultValue)
        {
            return BindableProperty.Create(name, typeof(T), typeof(TabItem), defaultValue);
        }
    }

    #endregion

    #region TabControl

    [ContentProperty(nameof(Tabs))]
    public class TabControl : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabControl), 0,
                propertyChanged: (bindable, oldValue, newValue) => ((TabControl)bindable).OnSelectedIndexChanged());

        public static readonly BindableProperty TabStripPlacementProperty = Create(nameof(TabStripPlacement), TabStripPlacement.Top);
        public static readonly BindableProperty TabStripHeightProperty = Create(nameof(TabStripHeight), -1d);
        public static readonly BindableProperty TabStripBackgroundColorProperty = Create(nameof(TabStripBackgroundColor), Color.Default);
        public static readonly BindableProperty TabContentBackgroundColorProperty = Create(nameof(TabContentBackgroundColor), Color.Default);
        public static readonly BindableProperty TabStripStyleProperty = Create<Style>(nameof(TabStripStyle), null);
        public static readonly BindableProperty TabItemStyleProperty = Create<Style>(nameof(TabItemStyle), null);

        // The stand-in keeps these two: its strip is made of plain buttons and switches tabs at once.
        public static readonly BindableProperty TabItemControlTemplateProperty = Create<ControlTemplate>(nameof(TabItemControlTemplate), null);
        public static readonly BindableProperty AnimateTransitionProperty = Create(nameof(AnimateTransition), true);

        private readonly Grid _strip = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
        private readonly Grid _content = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
        private readonly Grid _root = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
        private readonly List<TabItem> _shownTabs = new List<TabItem>();
        private readonly List<Button> _headers = new List<Button>();

        public TabControl()
        {
            var tabs = new ObservableCollection<TabItem>();
            tabs.CollectionChanged += (sender, e) => BuildTabs();
            Tabs = tabs;

            _root.Children.Add(_strip);
            _root.Children.Add(_content);
            Content = _root;
            ApplyLook();
        }

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public IList<TabItem> Tabs { get; }

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }

        public TabStripPlacement TabStripPlacement { get => (TabStripPlacement)GetValue(TabStripPlacementProperty); set => SetValue(TabStripPlacementProperty, value); }

        public double TabStripHeight { get => (double)GetValue(TabStripHeightProperty); set => SetValue(TabStripHeightProperty, value); }

        public Color TabStripBackgroundColor { get => (Color)GetValue(TabStripBackgroundColorProperty); set => SetValue(TabStripBackgroundColorProperty, value); }

        public Color TabContentBackgroundColor { get => (Color)GetValue(TabContentBackgroundColorProperty); set => SetValue(TabContentBackgroundColorProperty, value); }

        public Style TabStripStyle { get => (Style)GetValue(TabStripStyleProperty); set => SetValue(TabStripStyleProperty, value); }

        public Style TabItemStyle { get => (Style)GetValue(TabItemStyleProperty); set => SetValue(TabItemStyleProperty, value); }

        public ControlTemplate TabItemControlTemplate { get => (ControlTemplate)GetValue(TabItemControlTemplateProperty); set => SetValue(TabItemControlTemplateProperty, value); }

        public bool AnimateTransition { get => (bool)GetValue(AnimateTransitionProperty); set => SetValue(AnimateTransitionProperty, value); }

        private static BindableProperty Create<T>(string name, T defaultValue)
        {
            return BindableProperty.Create(name, typeof(T), typeof(TabControl), defaultValue,
                propertyChanged: (bindable, oldValue, newValue) => ((TabControl)bindable).ApplyLook());
        }

        private void ApplyLook()
        {
            var top = TabStripPlacement == TabStripPlacement.Top;
            _root.RowDefinitions.Clear();
            _root.RowDefinitions.Add(new RowDefinition { Height = top ? GridLength.Auto : GridLength.Star });
            _root.RowDefinitions.Add(new RowDefinition { Height = top ? GridLength.Star : GridLength.Auto });
            Grid.SetRow(_strip, top ? 0 : 1);
            Grid.SetRow(_content, top ? 1 : 0);

            _strip.Style = TabStripStyle;
            _strip.BackgroundColor = TabStripBackgroundColor;
            _strip.HeightRequest = TabStripHeight;
            _strip.IsVisible = TabStripHeight != 0;
            _content.BackgroundColor = TabContentBackgroundColor;

            foreach (var tab in Tabs)
            {
                if (tab.Style == null && TabItemStyle != null)
                {
                    tab.Style = TabItemStyle;
                }
            }
        }

        private void BuildTabs()
        {
            foreach (var tab in _shownTabs)
            {
                tab.PropertyChanged -= OnTabPropertyChanged;
            }
            foreach (ContentView holder in _content.Children)
            {
                holder.Content = null;
            }
            _shownTabs.Clear();
            _headers.Clear();
            _strip.Children.Clear();
            _strip.ColumnDefinitions.Clear();
            _content.Children.Clear();

            foreach (var tab in Tabs)
            {
                var header = new Button { BackgroundColor = Color.Transparent };
                header.Clicked += (sender, e) => OnHeaderClicked(tab);
                _strip.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                _strip.Children.Add(header, _headers.Count, 0);
                _headers.Add(header);

                // Each tab sits in a holder of its own, so that selection does not touch the tab's IsVisible.
                _content.Children.Add(new ContentView { Content = tab });
                _shownTabs.Add(tab);
                tab.PropertyChanged += OnTabPropertyChanged;
            }
            ApplyLook();
            ShowSelected();
        }

        private void OnHeaderClicked(TabItem tab)
        {
            var index = Tabs.IndexOf(tab);
            if (index < 0)
            {
                return;
            }
            SelectedIndex = index;
            tab.OnTapped();
        }

        private void OnSelectedIndexChanged()
        {
            ShowSelected();
            TabSelected?.Invoke(this, new TabSelectedEventArgs());
        }

        private void OnTabPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateHeaders();
        }

        private void ShowSelected()
        {
            for (var i = 0; i < _content.Children.Count; i++)
            {
                _content.Children[i].IsVisible = i == SelectedIndex;
            }
            UpdateHeaders();
        }

        private void UpdateHeaders()
        {
            for (var i = 0; i < _headers.Count; i++)
            {
                var tab = _shownTabs[i];
                var header = _headers[i];
                var selected = i == SelectedIndex;
                // The header is a plain button that shows Text, or IconText only when Text is
                // empty. This stub never reads IconTextFontFamily, IconTextFontSize,
                // IconTextColor, IconTextColorSelected or the badge colours, so setting them
                // changes nothing on screen. Grial's own tab header draws the icon with those
                // settings as well as the text.
                header.Text = string.IsNullOrEmpty(tab.Text) ? tab.IconText : tab.Text;
                header.TextColor = selected && tab.TextColorSelected != Color.Default ? tab.TextColorSelected : tab.TextColor;
                header.FontAttributes = selected ? FontAttributes.Bold : FontAttributes.None;
                header.IsVisible = tab.IsVisible;
                header.IsEnabled = tab.IsEnabled;
                if (tab.FontSize > 0)
                {
                    header.FontSize = tab.FontSize;
                }
            }
        }
    }

    #endregion
}
