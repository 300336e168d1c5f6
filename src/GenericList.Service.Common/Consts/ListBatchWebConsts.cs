namespace GenericList.Service.Common.Consts
{
    /// <summary>
    /// Constants of the GenericList Web API.
    /// </summary>
    public class ListBatchWebConsts
    {
        // names of the properties whose files are uploaded
        public static readonly string PROPERTY_IMAGE_DIRECTORY = "ImageDir";
        public static readonly string PROPERTY_INPUT_CSV_FILE_PATH_DIC = "InputCsvFilePathDic";
        public static readonly string PROPERTY_LC_INPUT_CSV_FILE_PATH = "LcInputCsvFilePath";
        public static readonly string PROPERTY_PROPERTY_REPLACE = "PropertyReplace";
        public static readonly string PROPERTY_PRINT_PROPERTIES = "PrintProperties";

        public static readonly string SEMICOLON_SEPARATOR = ";";
        public static readonly string COMMA_SEPARATOR = ",";

        // ids of the attachments of an uploaded file
        public static readonly string ATTACHMENT_ID_FILE_INFO = "fileInfo";
        public static readonly string ATTACHMENT_ID_FILE = "file";

        // print-type groups
        public static readonly string PRINTTYPE_GROUP_LC = "LC";
        public static readonly string PRINTTYPE_GROUP_EX = "EX";
        public static readonly string PRINTTYPE_GROUP_SVFUCX = "SVFUCX";
    }
}
