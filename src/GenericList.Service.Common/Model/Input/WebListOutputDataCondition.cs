using GenericList.Service.Common.Consts.Enums;

namespace GenericList.Service.Common.Model.Input
{
    /// <summary>
    /// Condition of output data requests.
    /// </summary>
    public class WebListOutputDataCondition
    {
        /// <summary>
        /// Request Id.
        /// </summary>
        public string RequestId { get; set; }

        /// <summary>
        /// Project Id.
        /// </summary>
        public string ProjectId { get; set; }

        /// <summary>
        /// Print type.
        /// </summary>
        public WebPrintType PrintType { get; set; }
    }
}
