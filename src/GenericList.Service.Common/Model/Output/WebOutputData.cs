namespace GenericList.Service.Common.Model.Output
{
    /// <summary>
    /// One generated report.
    /// </summary>
    public class WebOutputData
    {
        /// <summary>
        /// Report file name.
        /// </summary>
        public string ReportFile { get; set; }

        /// <summary>
        /// Type name of the exception that occurred for this report.
        /// </summary>
        public string ExceptionTypeName { get; set; }
    }
}
