namespace GenericList.Service.Common.Model
{
    /// <summary>
    /// Print-property of the list creator.
    /// </summary>
    public class WebPrintProperty
    {
        /// <summary>
        /// Display Id of the print-property.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value: a directory path or comma separated file paths.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Whether the files of the value are uploaded.
        /// </summary>
        public bool ToUpload { get; set; }
    }
}
