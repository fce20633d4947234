/*
 * Gives view models a base that can raise property-change notifications from a lambda instead of a
 * string, and can optionally pass on culture changes. When constructed with listenCultureChanges
 * true, it creates a CultureChangeNotifier and routes its CultureChanged event through a private
 * handler to the virtual OnCultureChanged. Subclasses override OnCultureChanged to react.
 * RaisePropertyChanged reads the member name out of the expression tree and hands it to
 * BindableObject.OnPropertyChanged.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using Xamarin.Forms;
using System.Reflection;
using UXDivers.Grial;

namespace Jalvoria.Core.ViewModels.Base
{
    /// <summary>
    /// An extender of BindableObject to use in view models
    /// </summary>
    public abstract class ExtendedBindableObject : BindableObject
    {
        /// <summary>
        /// Stays null unless the constructor is asked to listen. Holding the notifier in a field
        /// keeps it reachable for as long as this object is.
        /// </summary>
        private readonly CultureChangeNotifier _notifier;

        public ExtendedBindableObject(bool listenCultureChanges = false)
        {
            if (listenCultureChanges)
            {
                // Register listener
                _notifier = new CultureChangeNotifier();
                _notifier.CultureChanged += CultureChanged;
            }
        }

        /// <summary>
        /// Called when a culture has changed
        /// </summary>
        /// <param name="culture"></param>
        protected virtual void OnCultureChanged(CultureInfo culture) { }

        /// <summary>
        /// Handler for culture changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CultureChanged(object sender, CultureChangeEventArgs args)
        {
            OnCultureChanged(args.NewCulture);
        }

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var propertyName = GetMemberInfo(property).Name;
            OnPropertyChanged(propertyName);
        }

        private MemberInfo GetMemberInfo(Expression expression)
        {
            var lambda = (LambdaExpression)expression;
            MemberExpression memberExpression;
            // A member access that must be converted to T appears as a Convert UnaryExpression
            // wrapping the member, so it is unwrapped first. For example, () => Count used as
            // Func<object> needs the unwrap, while () => Count as Func<int> does not.
            if (lambda.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)(lambda.Body);
                memberExpression = (MemberExpression)(unaryExpression.Operand);
            }
            else
            {
                // Any other body, such as a method call, makes this cast throw
                // InvalidCastException.
                memberExpression = (MemberExpression)(lambda.Body);
            }
            return memberExpression.Member;
        }
    }
}
