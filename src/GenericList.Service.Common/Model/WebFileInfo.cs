namespace GenericList.Service.Common.Model
{
    /// <summary>
    /// Information of an uploaded file.
    /// </summary>
    public class WebFileInfo
    {
        /// <summary>
        /// File name.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Name of the property the file belongs to.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Display Id of the print-property.
        /// </summary>
        public string PrintPropertyDispId { get; set; }
    }
}
