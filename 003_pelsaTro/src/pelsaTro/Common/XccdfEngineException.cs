/*
 * Defines the exception for XCCDF engine errors with the standard constructors, including a
 * protected one used to rebuild an instance during deserialization.
 */
using System;

namespace pelsaTro.Common
{
    [Serializable]
    public class XccdfEngineException : Exception
    {
        public XccdfEngineException() { }
        public XccdfEngineException(string message) : base(message) { }
        protected XccdfEngineException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
        public XccdfEngineException(string message, Exception innerException) : base(message, innerException) { }
    }
}
