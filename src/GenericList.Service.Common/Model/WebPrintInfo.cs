using GenericList.Service.Common.Consts.Enums;

namespace GenericList.Service.Common.Model
{
    /// <summary>
    /// One print of a report generation.
    /// </summary>
    public class WebPrintInfo
    {
        /// <summary>
        /// Number of the print.
        /// </summary>
        public int No { get; set; }

        /// <summary>
        /// Print type.
        /// </summary>
        public WebPrintType? PrintType { get; set; }
    }
}
