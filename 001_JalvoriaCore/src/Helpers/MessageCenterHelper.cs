/*
 * Adapts the Xamarin.Forms static MessagingCenter to the IMessagingCenter interface for
 * subscribing only. Both Subscribe overloads register under this instance, with
 * MessageCenterHelper as the sender type. Send and Unsubscribe throw NotSupportedException.
 */
using System;
using Xamarin.Forms;
namespace Jalvoria.Core.Helpers
{
    public class MessageCenterHelper : IMessagingCenter
    {
        public MessageCenterHelper()
        {
        }

        public void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            throw new NotSupportedException();
        }

        public void Send<TSender>(TSender sender, string message) where TSender : class
        {
            throw new NotSupportedException();
        }

        void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source)
        {
            // Messages arrive only when sent as MessagingCenter.Send<MessageCenterHelper, TArgs>.
            // The callback receives the stored source, not the actual sender.
            MessagingCenter.Subscribe<MessageCenterHelper, TArgs>(this, message, (sender, arg) => 
            {
                callback(source, arg);  
            });
        }

        public void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
        {
            // Here TSender serves as the argument type, so the callback receives the message
            // argument.
            MessagingCenter.Subscribe<MessageCenterHelper, TSender>(this, message, (sender, arg) =>
            {
                callback(arg);
            });

        }

        public void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
        {
            throw new NotSupportedException();
        }

        public void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
        {
            throw new NotSupportedException();
        }
    }
}
