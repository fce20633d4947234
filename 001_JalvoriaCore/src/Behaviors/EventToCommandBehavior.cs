/*
 * Runs a command when the view it is attached to raises the event named by EventName. The event
 * is found by reflection on the view's type when the behavior is attached, or again when
 * EventName changes while attached; an unknown name throws ArgumentException. The command gets
 * the event's args, or what EventArgsConverter makes of them, and runs only when CanExecute
 * allows. The behavior takes the view's BindingContext, so Command can be bound like any
 * property of the view.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;

using Xamarin.Forms;

namespace Jalvoria.Core.Behaviors
{
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty EventArgsConverterProperty = BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior), null);

        private static readonly MethodInfo FireMethod = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEventFired));

        private View _associatedObject;
        private EventInfo _eventInfo;
        private Delegate _eventHandler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);

            _associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            DeregisterEvent();

            bindable.BindingContextChanged -= OnBindingContextChanged;
            BindingContext = null;
            _associatedObject = null;

            base.OnDetachingFrom(bindable);
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;

            if (behavior._associatedObject == null)
            {
                return;
            }

            behavior.DeregisterEvent();
            behavior.RegisterEvent((string)newValue);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _associatedObject?.BindingContext;
        }

        private void RegisterEvent(string eventName)
        {
            if (string.IsNullOrWhiteSpace(eventName))
            {
                return;
            }

            _eventInfo = _associatedObject.GetType().GetRuntimeEvent(eventName);

            if (_eventInfo == null)
            {
                throw new ArgumentException($"EventToCommandBehavior: can't find an event named '{eventName}' on {_associatedObject.GetType().Name}.");
            }

            // The handler takes (object, object), which binds to any event whose args are a class.
            _eventHandler = FireMethod.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(_associatedObject, _eventHandler);
        }

        private void DeregisterEvent()
        {
            if (_eventInfo != null && _eventHandler != null)
            {
                _eventInfo.RemoveEventHandler(_associatedObject, _eventHandler);
            }

            _eventInfo = null;
            _eventHandler = null;
        }

        private void OnEventFired(object sender, object eventArgs)
        {
            var command = Command;

            if (command == null)
            {
                return;
            }

            var parameter = EventArgsConverter != null
                ? EventArgsConverter.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentUICulture)
                : eventArgs;

            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
