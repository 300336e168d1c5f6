using System.Collections.Generic;

namespace GenericList.Service.Common.Model.Input
{
    /// <summary>
    /// Input data of a report generation.
    /// </summary>
    public class WebInputData
    {
        /// <summary>
        /// Image directory.
        /// </summary>
        public string ImageDir { get; set; }

        /// <summary>
        /// Input CSV file paths by key.
        /// </summary>
        public Dictionary<string, string> InputCsvFilePathDic { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// List creator information.
        /// </summary>
        public WebListCreatorInfo ListCreatorInfo { get; set; }

        /// <summary>
        /// Culture.
        /// </summary>
        public string LbCulture { get; set; }

        /// <summary>
        /// Prints to generate.
        /// </summary>
        public List<WebPrintInfo> PrintInfoList { get; set; } = new List<WebPrintInfo>();

        /// <summary>
        /// Adds a print.
        /// </summary>
        /// <param name="printInfo">WebPrintInfo</param>
        public void AddPrintInfo(WebPrintInfo printInfo)
        {
            PrintInfoList.Add(printInfo);
        }
    }
}
