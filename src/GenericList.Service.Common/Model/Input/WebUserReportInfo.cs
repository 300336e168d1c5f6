using System.Collections.Generic;

namespace GenericList.Service.Common.Model.Input
{
    /// <summary>
    /// User report information.
    /// </summary>
    public class WebUserReportInfo
    {
        /// <summary>
        /// Key of the layout file in UploadTemplatePath.
        /// </summary>
        public static readonly string TEMPLATE = "TEMPLATE";

        /// <summary>
        /// Key of the configuration file in UploadTemplatePath.
        /// </summary>
        public static readonly string CONFIG = "CONFIG";

        /// <summary>
        /// Report Id.
        /// </summary>
        public string ReportId { get; set; }

        /// <summary>
        /// Customize Key.
        /// </summary>
        public string CustomizeKey { get; set; }

        /// <summary>
        /// Output directory of downloaded files.
        /// </summary>
        public string OutputDir { get; set; }

        /// <summary>
        /// Paths of the files to upload by key.
        /// </summary>
        public Dictionary<string, string> UploadTemplatePath { get; set; } = new Dictionary<string, string>();
    }
}
