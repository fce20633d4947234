// Stands in for DLToolkit.Forms.Controls.FlowListView: a ListView whose rows each hold
// FlowColumnCount items of FlowItemsSource side by side, every item shown with FlowColumnTemplate
// (a DataTemplateSelector picks the template per item). The rows are rebuilt when the items, the
// column count or the template change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView),
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((FlowListView)bindable).OnFlowItemsSourceChanged(oldValue as INotifyCollectionChanged, newValue as INotifyCollectionChanged));

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).BuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView),
                propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).BuildRows());

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IEnumerable FlowItemsSource
        {
            get => (IEnumerable)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        /// <summary>
        /// Called once at start-up; this stand-in needs no registration.
        /// </summary>
        public static void Init()
        {
        }

        internal int ColumnCount => Math.Max(1, FlowColumnCount);

        private void OnFlowItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
            {
                oldItems.CollectionChanged -= OnFlowItemsCollectionChanged;
            }

            if (newItems != null)
            {
                newItems.CollectionChanged += OnFlowItemsCollectionChanged;
            }

            BuildRows();
        }

        private void OnFlowItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildRows();
        }

        private void BuildRows()
        {
            var rows = new List<List<object>>();
            if (FlowItemsSource != null)
            {
                List<object> row = null;
                foreach (var item in FlowItemsSource)
                {
                    if (row == null || row.Count == ColumnCount)
                    {
                        row = new List<object>(ColumnCount);
                        rows.Add(row);
                    }

                    row.Add(item);
                }
            }

            ItemsSource = rows;
        }

        internal View CreateItemView(object item)
        {
            var template = FlowColumnTemplate;
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            var content = template?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            return view;
        }
    }

    /// <summary>
    /// One row of a FlowListView: a grid of equal columns, one item view in each.
    /// </summary>
    internal sealed class FlowRowCell : ViewCell
    {
        private readonly FlowListView _owner;

        public FlowRowCell(FlowListView owner)
        {
            _owner = owner;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            for (var column = 0; column < _owner.ColumnCount; column++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            if (BindingContext is List<object> items)
            {
                for (var column = 0; column < items.Count; column++)
                {
                    var view = _owner.CreateItemView(items[column]);
                    Grid.SetColumn(view, column);
                    grid.Children.Add(view);
                }
            }

            View = grid;
        }
    }
}
