/*
 * Subclass of BaseWebListException that adds no members; each constructor forwards to the matching
 * base constructor, so the two-string form keeps the server stack trace.
 */
namespace GenericList.Service.Client.Exceptions
{
	public class ListApplicationException : BaseWebListException
	{
        public ListApplicationException()
            : base()
        {
        }

        public ListApplicationException(string message)
            : base(message)
        {
        }

        public ListApplicationException(string message, string serverStackTrace)
            : base(message, serverStackTrace)
        {
        }
	}
}
