using System;
using System.Collections.Generic;

namespace GenericList.Service.Client.Exceptions
{
    /// <summary>
    /// Factory class for Web-List-specific (GenericList-specific) exceptions.
    /// </summary>
    /// <version>2.0.0</version>
    public class WebListExceptionFactory
    {

        /// <summary>
        /// Generates an exception that corresponds to the specified full type name.
        /// </summary>
        /// <param name="typeName">Full type name of the exception to generate.</param>
        /// <param name="message">Exception message.</param>
        /// <param name="stackTrace">Stack tace.</param>
        /// <returns>Equivalent exception.</returns>
        /// <exception cref="ArgumentException"></exception>
        public static BaseWebListException CreateException(string typeName, string message, string stackTrace)
        {
            // Each type is matched under two full names, a lowercase package-style name and a .NET
            // namespace name, by exact case-sensitive comparison. Calling Equals on the literal
            // lets a null typeName fail the match instead of throwing.
            if ("com.pelvitia.genericlist.common.exceptions.ListApplicationException".Equals(typeName)
                || "GenericList.Common.Exceptions.ListApplicationException".Equals(typeName))
            {
                return new ListApplicationException(message, stackTrace);
            }
            else if ("com.pelvitia.genericlist.runtime.listrante.exceptions.DataNotFoundException".Equals(typeName)
                || "GenericList.Runtime.Listrante.Exceptions.DataNotFoundException".Equals(typeName))
            {
                return new DataNotFoundException(message, stackTrace);
            }
            else if ("com.pelvitia.genericlist.runtime.listrante.exceptions.MaxRecordException".Equals(typeName)
                || "GenericList.Runtime.Listrante.Exceptions.MaxRecordException".Equals(typeName))
            {
                return new MaxRecordException(message, stackTrace);
            }
            // Any other name, including null or empty, ends here, so callers must expect
            // ArgumentException for unlisted server types.
            throw new ArgumentException("Specified type name is not supported.");

        }

    }
}
