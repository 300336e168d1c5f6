using System.Collections.Generic;

namespace GenericList.Service.Common.Model.Output
{
    /// <summary>
    /// Result of a user report request.
    /// </summary>
    public class WebUserReportResult
    {
        /// <summary>
        /// File names.
        /// </summary>
        public List<string> FileList { get; set; } = new List<string>();

        /// <summary>
        /// Error details.
        /// </summary>
        public List<string> ErrorDetails { get; set; } = new List<string>();
    }
}
