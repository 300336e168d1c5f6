using System.Collections.Generic;

namespace GenericList.Service.Common.Model.Input
{
    /// <summary>
    /// List creator information.
    /// </summary>
    public class WebListCreatorInfo
    {
        /// <summary>
        /// List creator input CSV file path.
        /// </summary>
        public string LcInputCsvFilePath { get; set; }

        /// <summary>
        /// Semicolon separated property replace file paths.
        /// </summary>
        public string PropertyReplace { get; set; }

        /// <summary>
        /// Print-properties.
        /// </summary>
        public List<WebPrintProperty> PrintProperties { get; set; } = new List<WebPrintProperty>();
    }
}
