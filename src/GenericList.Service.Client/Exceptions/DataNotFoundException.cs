namespace GenericList.Service.Client.Exceptions
{
    /// <summary>
    /// This is the exception thrown when the requested data have been deleted.
    /// </summary>
    /// <version>2.0.0</version>
    public class DataNotFoundException : ListApplicationException
    {
        #region Constructors

        /// <summary>
        /// Used by WebListExceptionFactory to rebuild a server-side DataNotFoundException with its
        /// message and server stack trace.
        /// </summary>
        public DataNotFoundException() : base()
        {
        }

        public DataNotFoundException(string message) : base(message)
        {
        }

        public DataNotFoundException(string message, string serverStackTrace) : base(message, serverStackTrace)
        {
        }

        #endregion
    }
}
