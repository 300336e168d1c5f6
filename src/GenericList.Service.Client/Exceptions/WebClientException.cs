using System;

namespace GenericList.Service.Client.Exceptions
{
    /// <summary>
    /// This exception is thrown when a problem has occurred in implementing a
    /// request from the client to the server or the return of the process results from the server,
    /// though this is not an error which occurs due to the server.
    /// </summary>
    /// <version>2.0.0</version>
    public class WebClientException : Exception
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public WebClientException() : base()
        {
        }

        /// <summary>
        /// The constructor.
        /// A parameter is a string in which a message is stored.
        /// </summary>
        public WebClientException(String message) : base(message)
        {
        }

        /// <summary>
        /// The constructor.
        /// Generates an exception including causative exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">The causative exception.</param>
        public WebClientException(String message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
