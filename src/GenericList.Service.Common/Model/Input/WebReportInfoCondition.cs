namespace GenericList.Service.Common.Model.Input
{
    /// <summary>
    /// Condition of report information requests.
    /// </summary>
    public class WebReportInfoCondition
    {
        /// <summary>
        /// Project Id.
        /// </summary>
        public string ProjectId { get; set; }

        /// <summary>
        /// Report Id.
        /// </summary>
        public string ReportId { get; set; }

        /// <summary>
        /// Customize Key.
        /// </summary>
        public string CustomizeKey { get; set; }

        /// <summary>
        /// User report key.
        /// </summary>
        public string UserReportKey { get; set; }

        /// <summary>
        /// Whether to get CustomizeKeys.
        /// </summary>
        public bool WithCustomizeKeys { get; set; }
    }
}
