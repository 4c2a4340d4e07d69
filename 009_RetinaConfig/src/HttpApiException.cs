/*
 * Exception that carries an HttpApi.Error code alongside the usual message and inner exception, so
 * callers can branch on the code. Each public constructor sets the read-only code, while the
 * serialization constructor only passes its data to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Retina.Config
{
    [Serializable]
    class HttpApiException : Exception
    {
        public readonly HttpApi.Error HttpApiErrorCode;

        public HttpApiException(HttpApi.Error error)
        {
            this.HttpApiErrorCode = error;
        }

        public HttpApiException(HttpApi.Error error, string message)
            : base(message)
        {
            this.HttpApiErrorCode = error;
        }

        public HttpApiException(HttpApi.Error error, string message, Exception innerException)
            : base(message, innerException)
        {
            this.HttpApiErrorCode = error;
        }

        protected HttpApiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
