/*
 * An exception type derived from ListApplicationException, whose constructors forward their
 * arguments unchanged to the matching base constructors.
 */
namespace GenericList.Service.Client.Exceptions
{
	public class MaxRecordException : ListApplicationException
	{
        public MaxRecordException()
            : base()
        {
        }

        public MaxRecordException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// This type keeps no state of its own, so the server stack trace is stored only by the
        /// base class.
        /// </summary>
        public MaxRecordException(string message, string serverStackTrace)
            : base(message, serverStackTrace)
        {
        }
	}
}
