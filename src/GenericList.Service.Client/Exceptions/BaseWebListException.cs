/*
 * Base exception that can carry a stack trace text reported by the server alongside its message;
 * only the two-string constructor fills ServerStackTrace, and the others leave it null.
 */
using System;

namespace GenericList.Service.Client.Exceptions
{
	public class BaseWebListException : Exception
	{
		public string ServerStackTrace { get; set; }

        public BaseWebListException()
            : base()
        {
        }

        public BaseWebListException(string message)
            : base(message)
        {
        }

        public BaseWebListException(string message, string serverStackTrace)
            : base(message)
        {
            ServerStackTrace = serverStackTrace;
        }
	}
}
