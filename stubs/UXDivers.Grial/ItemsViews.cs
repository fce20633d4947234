// Stands in for the UXDivers Grial UI kit: the item views. Repeater stacks one view per item of its
// ItemsSource, GridView lays them out in ColumnCount columns and runs ItemClickCommand on a tap; both
// make the views from ItemTemplate (or the template a DataTemplateSelector picks) and follow the
// changes of an INotifyCollectionChanged source. BoolMemberTemplateSelector picks by a bool member.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    #region Repeater

    public class Repeater : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Repeater), null,
                propertyChanged: (bindable, oldValue, newValue) => ((Repeater)bindable)._items.SetSource(newValue as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Repeater), null,
                propertyChanged: (bindable, oldValue, newValue) => ((Repeater)bindable).Rebuild());

        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(Repeater), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((Repeater)bindable)._stack.Spacing = (double)newValue);

        public static readonly BindableProperty ScrollBarVisibilityProperty =
            BindableProperty.Create(nameof(ScrollBarVisibility), typeof(ScrollBarVisibility), typeof(Repeater), ScrollBarVisibility.Default,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var repeater = (Repeater)bindable;
                    repeater.HorizontalScrollBarVisibility = (ScrollBarVisibility)newValue;
                    repeater.VerticalScrollBarVisibility = (ScrollBarVisibility)newValue;
                });

        private readonly StackLayout _stack = new StackLayout { Spacing = 0 };
        private readonly ItemsSourceWatcher _items;

        public Repeater()
        {
            _items = new ItemsSourceWatcher(OnCollectionChanged);
            Content = _stack;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }

        public ScrollBarVisibility ScrollBarVisibility { get => (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty); set => SetValue(ScrollBarVisibilityProperty, value); }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == OrientationProperty.PropertyName)
            {
                _stack.Orientation = Orientation == ScrollOrientation.Horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            }
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (ItemTemplate == null)
            {
                Rebuild();
            }
            else if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
            {
                for (var i = 0; i < e.NewItems.Count; i++)
                {
                    _stack.Children.Insert(e.NewStartingIndex + i, ItemsSourceWatcher.CreateView(ItemTemplate, e.NewItems[i], this));
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
            {
                for (var i = 0; i < e.OldItems.Count; i++)
                {
                    _stack.Children.RemoveAt(e.OldStartingIndex);
                }
            }
            else
            {
                Rebuild();
            }
        }

        private void Rebuild()
        {
            _stack.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }
            foreach (var item in ItemsSource)
            {
                _stack.Children.Add(ItemsSourceWatcher.CreateView(ItemTemplate, item, this));
            }
        }
    }

    #endregion

    #region GridView

    public class GridView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((GridView)bindable)._items.SetSource(newValue as IEnumerable));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(GridView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((GridView)bindable).Rebuild());

        public static readonly BindableProperty ColumnCountProperty =
            BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(GridView), 1,
                propertyChanged: (bindable, oldValue, newValue) => ((GridView)bindable).Rebuild());

        public static readonly BindableProperty ItemClickCommandProperty =
            BindableProperty.Create(nameof(ItemClickCommand), typeof(ICommand), typeof(GridView), null);

        private readonly ItemsSourceWatcher _items;

        public GridView()
        {
            _items = new ItemsSourceWatcher(e => Rebuild());
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public int ColumnCount { get => (int)GetValue(ColumnCountProperty); set => SetValue(ColumnCountProperty, value); }

        public ICommand ItemClickCommand { get => (ICommand)GetValue(ItemClickCommandProperty); set => SetValue(ItemClickCommandProperty, value); }

        private void Rebuild()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            var columns = Math.Max(1, ColumnCount);
            for (var column = 0; column < columns; column++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            var index = 0;
            foreach (var item in ItemsSource)
            {
                if (index % columns == 0)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                var view = ItemsSourceWatcher.CreateView(ItemTemplate, item, this);
                var clicked = item;
                view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnItemClicked(clicked)) });
                Children.Add(view, index % columns, index / columns);
                index++;
            }
        }

        private void OnItemClicked(object item)
        {
            if (ItemClickCommand != null && ItemClickCommand.CanExecute(item))
            {
                ItemClickCommand.Execute(item);
            }
        }
    }

    #endregion

    #region Templates

    /// <summary>
    /// Picks TrueDataTemplate or FalseDataTemplate by the bool property MemberName of the item.
    /// </summary>
    public class BoolMemberTemplateSelector : DataTemplateSelector
    {
        public string MemberName { get; set; }

        public DataTemplate TrueDataTemplate { get; set; }

        public DataTemplate FalseDataTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var value = item?.GetType().GetRuntimeProperty(MemberName)?.GetValue(item);
            return value is bool flag && flag ? TrueDataTemplate : FalseDataTemplate;
        }
    }

    /// <summary>
    /// Follows the ItemsSource of an item view: reports its collection changes and makes item views.
    /// </summary>
    internal sealed class ItemsSourceWatcher
    {
        private readonly Action<NotifyCollectionChangedEventArgs> _changed;
        private INotifyCollectionChanged _source;

        public ItemsSourceWatcher(Action<NotifyCollectionChangedEventArgs> changed)
        {
            _changed = changed;
        }

        public static View CreateView(DataTemplate template, object item, BindableObject container)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, container);
            }
            var content = template.CreateContent();
            var view = content as View ?? ((ViewCell)content).View;
            view.BindingContext = item;
            return view;
        }

        public void SetSource(IEnumerable source)
        {
            if (_source != null)
            {
                _source.CollectionChanged -= OnCollectionChanged;
            }
            _source = source as INotifyCollectionChanged;
            if (_source != null)
            {
                _source.CollectionChanged += OnCollectionChanged;
            }
            _changed(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _changed(e);
        }
    }

    #endregion
}
