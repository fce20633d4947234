/*
 * Extends HttpRequestException with an HTTP status code fixed at construction; the shorter
 * constructors chain to the three-argument one, passing null for the omitted message or inner
 * exception.
 */
using System;
using System.Net;
using System.Net.Http;

namespace Jalvoria.Core.Services.RequestProvider
{
    public class HttpRequestExceptionEx : HttpRequestException
    {
        public HttpStatusCode HttpCode { get; }

        public HttpRequestExceptionEx(HttpStatusCode code) : this(code, null, null) { }

        public HttpRequestExceptionEx(HttpStatusCode code, string message) : this(code, message, null) { }

        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner) : base(message, inner)
            => HttpCode = code;
    }
}
