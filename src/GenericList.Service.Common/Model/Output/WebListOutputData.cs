using GenericList.Service.Common.Consts.Enums;

namespace GenericList.Service.Common.Model.Output
{
    /// <summary>
    /// Output data of a List or LboxPrint run.
    /// </summary>
    public class WebListOutputData
    {
        /// <summary>
        /// Print type.
        /// </summary>
        public WebPrintType PrintType { get; set; }

        /// <summary>
        /// Report file name.
        /// </summary>
        public string ReportFile { get; set; }
    }
}
