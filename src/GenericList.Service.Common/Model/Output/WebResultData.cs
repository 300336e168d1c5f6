using System.Collections.Generic;

namespace GenericList.Service.Common.Model.Output
{
    /// <summary>
    /// Result of a report generation.
    /// </summary>
    public class WebResultData
    {
        /// <summary>
        /// Type name of the exception that occurred on the server.
        /// </summary>
        public string ExceptionTypeName { get; set; }

        /// <summary>
        /// Message of the exception that occurred on the server.
        /// </summary>
        public string ExceptionMessage { get; set; }

        /// <summary>
        /// Stack trace of the exception that occurred on the server.
        /// </summary>
        public string ExceptionStackTrace { get; set; }

        /// <summary>
        /// Generated reports.
        /// </summary>
        public List<WebOutputData> OutputDataList { get; set; } = new List<WebOutputData>();

        /// <summary>
        /// Report Ids whose templates were deleted.
        /// </summary>
        public List<string> DeleteTemplateReportIdList { get; set; } = new List<string>();

        /// <summary>
        /// Report Ids of list creator multi-node data.
        /// </summary>
        public List<string> LcMultiNodDataReportIdList { get; set; } = new List<string>();
    }
}
