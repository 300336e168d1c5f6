using System.Collections.Generic;

namespace GenericList.Service.Common.Model.Output
{
    /// <summary>
    /// Report information.
    /// </summary>
    public class WebReportInfo
    {
        /// <summary>
        /// Report Id.
        /// </summary>
        public string ReportId { get; set; }

        /// <summary>
        /// Customize keys of the report.
        /// </summary>
        public List<string> CustomizeKeys { get; set; } = new List<string>();
    }
}
