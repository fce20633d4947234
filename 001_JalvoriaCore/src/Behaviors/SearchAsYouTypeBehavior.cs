/*
 * Runs SearchCommand each time the text of the SearchBar it is attached to changes, with the new
 * text as the parameter, so results follow the typing without pressing search. By the time the
 * command runs, a two-way binding on the bar's Text has already passed the new text on. The
 * behavior takes the bar's BindingContext, so SearchCommand can be bound.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace Jalvoria.Core.Behaviors
{
    public class SearchAsYouTypeBehavior : Behavior<SearchBar>
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchAsYouTypeBehavior), null);

        private SearchBar _searchBar;

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);

            _searchBar = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            bindable.BindingContextChanged -= OnBindingContextChanged;
            BindingContext = null;
            _searchBar = null;

            base.OnDetachingFrom(bindable);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _searchBar?.BindingContext;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var command = SearchCommand;

            if (command != null && command.CanExecute(e.NewTextValue))
            {
                command.Execute(e.NewTextValue);
            }
        }
    }
}
