/*
 * Exception carrying an optional Content string; neither constructor sets Message.
 */
using System;

namespace Jalvoria.Core.Exceptions
{
    public class ServiceAuthenticationException : Exception
    {
        public string Content { get; }

        public ServiceAuthenticationException()
        {
        }

        public ServiceAuthenticationException(string content)
        {
            Content = content;
        }
    }
}
