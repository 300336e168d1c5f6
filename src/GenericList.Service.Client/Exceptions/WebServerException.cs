using System;

namespace GenericList.Service.Client.Exceptions
{
	public class WebServerException : Exception
	{
		public int StatusCode { get; set; }
		public WebServerException()
            : this(500)
        {
		}

		public WebServerException(int statusCode)
		{
            StatusCode = statusCode;
		}

		public WebServerException(string message)
            : this(500, message)
        {
		}

		public WebServerException(int statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
		}

		public WebServerException(string message, Exception innerException)
            : this(500, message, innerException)
		{
		}

		public WebServerException(int statusCode, string message, Exception innerException)
            : base(message, innerException)
		{
		    StatusCode = statusCode;
		}
	}
}
