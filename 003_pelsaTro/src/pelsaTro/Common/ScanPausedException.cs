/*
 * Exception raised when the scan-window status is not Continue; it can carry that status in
 * ScanStatus.
 */
using RetHelper;

using System;
using System.Runtime.Serialization;

namespace pelsaTro.Common
{
    [Serializable]
    public class ScanPausedException : Exception
    {
        public ScanPausedException()
        {
        }

        /// <summary>
        /// Only this constructor and the one taking a status and message set ScanStatus; the others
        /// leave the enum's default value.
        /// </summary>
        public ScanPausedException(RetHelper.RetHelper.ScanWindowAction status)
        {
            this.ScanStatus = status;
        }

        public ScanPausedException(string message)
            : base(message)
        {
        }

        public ScanPausedException(RetHelper.RetHelper.ScanWindowAction status, string message)
            : base(message)
        {
            this.ScanStatus = status;
        }

        /// <summary>
        /// ScanStatus is not read from info, so after deserialization it holds the enum's default
        /// value.
        /// </summary>
        protected ScanPausedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ScanPausedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public RetHelper.RetHelper.ScanWindowAction ScanStatus
        {
            get;
            private set;
        }
    }
}
