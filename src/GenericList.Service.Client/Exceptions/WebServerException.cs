/*
 * Exception that carries an HTTP status code; constructors without an explicit code default it to
 * Response.STATUS_INTERNAL_SERVER_ERROR (500). WebClient throws it when a request gets no HTTP
 * reply at all.
 */
using System;
using GenericList.Service.Client.Http;

namespace GenericList.Service.Client.Exceptions
{
	public class WebServerException : Exception
	{
		public int StatusCode { get; set; }
		public WebServerException()
            : this(Response.STATUS_INTERNAL_SERVER_ERROR)
        {
		}

		/// <summary>
		/// Sets only the status code, so the message stays the default one from Exception.
		/// </summary>
		public WebServerException(int statusCode)
		{
            StatusCode = statusCode;
		}

		public WebServerException(string message)
            : this(Response.STATUS_INTERNAL_SERVER_ERROR, message)
        {
		}

		public WebServerException(int statusCode, string message)
            : base(message)
        {
            StatusCode = statusCode;
		}

		public WebServerException(string message, Exception innerException)
            : this(Response.STATUS_INTERNAL_SERVER_ERROR, message, innerException)
		{
		}

		public WebServerException(int statusCode, string message, Exception innerException)
            : base(message, innerException)
		{
		    StatusCode = statusCode;
		}
	}
}
