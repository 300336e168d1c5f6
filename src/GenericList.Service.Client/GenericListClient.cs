/*
 * Wraps a report-generation web service in synchronous calls that build a URL from ServiceUrl plus
 * path segments, send JSON, plain text or multipart bodies, and turn any status other than
 * STATUS_OK into a WebServerException that carries the response body. A request id from
 * GetRequestId ties the calls together: input and template files are uploaded under it, report
 * generation and custom-report registration refer to it, downloads fetch files by it, and CleanUp
 * releases it at the end. GenerateReport splits the print infos into up to three print-type
 * groups, renumbers them, posts each group separately and merges the replies. Argument checks
 * throw WebClientException before any network call is made.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using GenericList.Common.Culture;
using GenericList.Common.Util;
using GenericList.Service.Client.Exceptions;
using GenericList.Service.Client.Http;
using GenericList.Service.Common.Config;
using GenericList.Service.Common.Consts;
using GenericList.Service.Common.Consts.Enums;
using GenericList.Service.Common.Model;
using GenericList.Service.Common.Model.Input;
using GenericList.Service.Common.Model.Output;
using GenericList.Service.Common.Util;

namespace GenericList.Service.Client
{
    /// <summary>
    /// GenericList Web API Client.
    /// </summary>
    public class GenericListClient
    {
        /// <summary>
        /// Culture code sent to the service when the input data carries none; both constructors
        /// always set it to a non-empty value, falling back to "ja".
        /// </summary>
        private string lbCulture = "";

        /// <summary>
        /// Selects print infos for the list-creator group: a null PrintType or any of the nine
        /// listed types. Types matched by none of the three filters are left out of every group in
        /// GroupByPrintType.
        /// </summary>
        private static Func<WebPrintInfo, bool> listPrintTypes = (pi =>
        {
            if (pi.PrintType == null
                || pi.PrintType == WebPrintType.LORX
                || pi.PrintType == WebPrintType.GRAPH
                || pi.PrintType == WebPrintType.TBL_VERT
                || pi.PrintType == WebPrintType.TBL_HORI
                || pi.PrintType == WebPrintType.LBPRN
                || pi.PrintType == WebPrintType.FREEFORM
                || pi.PrintType == WebPrintType.SVFX
                || pi.PrintType == WebPrintType.TEMPLATE
                || pi.PrintType == WebPrintType.PRODUCE)
            {
                return true;
            }

            return false;
        });

        /// <summary>
        /// Sort keys for the three groups; each orders by the caller's No, and because OrderBy is
        /// stable, entries with equal No keep their order in PrintInfoList.
        /// </summary>
        private static Func<WebPrintInfo, int> listSort = (pi =>
        {
            return pi.No;
        });

        /// <summary>
        /// Selects the EXCELX group; it is disjoint from the list filter, so no print info lands in
        /// two groups.
        /// </summary>
        private static Func<WebPrintInfo, bool> reportPrintTypes = (pi => pi.PrintType == WebPrintType.EXCELX);

        private static Func<WebPrintInfo, int> reportSort = (pi =>
        {
            return pi.No;
        });

        /// <summary>
        /// Selects the SVFUCX group, the third and last group that GroupByPrintType builds.
        /// </summary>
        private static Func<WebPrintInfo, bool> reportSvfUcxPrintTypes = (pi => pi.PrintType == WebPrintType.SVFUCX);

        private static Func<WebPrintInfo, int> reportSvfUcxSort = (pi =>
        {
            return pi.No;
        });

        /// <summary>
        /// Web API URL
        /// </summary>
        public string ServiceUrl { get; set; }

        /// <summary>
        ///  Configuration Directory.
        /// </summary>
        public string ConfigPath { get; set; }

        /// <summary>
        /// Write-only credentials passed to every WebClient.Create call; Init starts both as empty
        /// strings.
        /// </summary>
        public string UserName { private get; set; }

        public string Password { private get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GenericListClient()
        {
            // Init runs first so ServiceUrl and ConfigPath come from the application settings and
            // can still be overwritten through the public setters afterwards.
            Init();
            lbCulture = "ja";
            // Applies the culture to the current thread only, so code running on other threads is
            // not affected.
            LbCultureInfo.SetThreadCulture(lbCulture);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="lbCulture">culture</param>
        public GenericListClient(string lbCulture)
        {
            Init();
            // Null and empty are treated alike and fall back to "ja", which keeps lbCulture
            // non-empty for GenerateReport.
            if (!String.IsNullOrEmpty(lbCulture))
            {
                this.lbCulture = lbCulture;
            }
            else
            {
                this.lbCulture = "ja";
            }
            LbCultureInfo.SetThreadCulture(this.lbCulture);
        }

        private void Init()
        {
            // Empty strings rather than null are what WebClient.Create receives until the caller
            // sets credentials.
            UserName = "";
            Password = "";
            // AppSettings yields null for a missing key, in which case ServiceUrl stays null until
            // the caller assigns it.
            ServiceUrl = ConfigurationManager.AppSettings["Lb.Service.BaseURL"];
            ConfigPath = ConfigurationManager.AppSettings["Lb.Generator.Conf"];
        }

        /// <summary>
        /// Gets Request Id from Web Server.
        /// </summary>
        /// <returns>requestId</returns>
        public string GetRequestId()
        {
            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("getRequestId");
            webClient.ContentType = WebClient.CONTENT_TYPE_TEXT_PLAIN;
            webClient.AcceptType = WebClient.CONTENT_TYPE_TEXT_PLAIN;

            Response response = webClient.Get();

            if (response.Status == Response.STATUS_OK)
            {
                return response.GetEntityAsString();
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Uploads input/image data files to Web Server.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="inputData">WebInputData</param>
        public void UploadFiles(string requestId, WebInputData inputData)
        {
            // Both checks run before anything is read or sent, so a bad argument never leaves a
            // partial upload behind.
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (inputData == null)
            {
                throw new WebClientException("WebInputData must not be null");
            }

            UploadWebInputDataFiles(requestId, inputData);

            // List-creator files are optional; when ListCreatorInfo is null only the images and
            // input CSV files are uploaded.
            if (inputData.ListCreatorInfo != null)
            {
                UploadWebListCreatorInfoFiles(requestId, inputData.ListCreatorInfo);
            }
        }

        /// <summary>
        /// Uploads user report files to Web Server.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        /// <returns>WebUserReportResult</returns>
        public WebUserReportResult UploadCustomFiles(string requestId, WebUserReportInfo userReportInfo)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (userReportInfo == null)
            {
                throw new WebClientException("WebUserReportInfo must not be null");
            }

            ValidateForUploadCustomFiles(userReportInfo);

            UploadWebUserReportInfoFiles(requestId, userReportInfo);

            return RegisterCustomFiles(requestId, userReportInfo);
        }

        /// <summary>
        /// Validates for upload custom files
        /// </summary>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        private void ValidateForUploadCustomFiles(WebUserReportInfo userReportInfo)
        {
            // Checks run in a fixed order and the first failure throws, so the message names only
            // the first problem found. ReportId must be present, half-width, at most 30 characters
            // and usable as a file name.
            if (!ValidateUtil.ValidateRequired(userReportInfo.ReportId))
            {
                throw new WebClientException("Report Id must not be null or empty.");
            }

            if (!ValidateUtil.ValidateAllHankaku(userReportInfo.ReportId))
            {
                throw new WebClientException("Report Id contains full-width characters.");
            }

            if (!ValidateUtil.ValidateMaxLength(userReportInfo.ReportId, 30, false))
            {
                throw new WebClientException("Report Id exceeds the maximum length.");
            }

            if (!ValidateUtil.ValidateInvalidFilenameChars(userReportInfo.ReportId))
            {
                throw new WebClientException("Report Id contains invalid characters.");
            }

            // CustomizeKey is held to path-character rules rather than file-name rules, and has no
            // length check here.
            if (!ValidateUtil.ValidateRequired(userReportInfo.CustomizeKey))
            {
                throw new WebClientException("Customize Key must not be null or empty.");
            }

            if (!ValidateUtil.ValidateAllHankaku(userReportInfo.CustomizeKey))
            {
                throw new WebClientException("Customize Key contains full-width characters.");
            }

            if (!ValidateUtil.ValidateInvalidFilePathChars(userReportInfo.CustomizeKey))
            {
                throw new WebClientException("Customize Key contains invalid characters.");
            }

            // At least one template entry is required, and each entry's value must be an existing
            // file; the exception names the dictionary key, not the path.
            if (userReportInfo.UploadTemplatePath == null || userReportInfo.UploadTemplatePath.Count == 0)
            {
                throw new WebClientException("UploadTemplatePath does not contain layout file for uploading.");
            }

            foreach (var entry in userReportInfo.UploadTemplatePath)
            {
                if (!File.Exists(entry.Value))
                {
                    throw new WebClientException(String.Format("The file for upload does not exists.[Key:{0}]", entry.Key));
                }
            }
        }

        /// <summary>
        /// Uploads web input data files
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="inputData">WebInputData</param>
        private void UploadWebInputDataFiles(string requestId, WebInputData inputData)
        {
            // Images
            string imgDir = inputData.ImageDir;
            if (!string.IsNullOrEmpty(imgDir) && Directory.Exists(imgDir))
            {
                string[] imgFiles = Directory.GetFiles(imgDir);
                foreach (string imgFile in imgFiles)
                {
                    UploadFile(requestId, imgFile, ListBatchWebConsts.PROPERTY_IMAGE_DIRECTORY);
                }
            }

            // Input CSV Data Files
            Dictionary<string, string> inputCsvFileDic = inputData.InputCsvFilePathDic;
            // Each value is uploaded under the same property name; the dictionary keys are not
            // sent, only the file name taken from each path.
            foreach (string key in inputCsvFileDic.Keys)
            {
                string filePath = inputCsvFileDic[key];
                UploadFile(requestId, filePath, ListBatchWebConsts.PROPERTY_INPUT_CSV_FILE_PATH_DIC);
            }
        }

        /// <summary>
        /// Uploads web list creator info files
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="listCreatorInfo">WebListCreatorInfo</param>
        private void UploadWebListCreatorInfoFiles(string requestId, WebListCreatorInfo listCreatorInfo)
        {
            // LC_INPUT_CSV
            string lcInputCsv = listCreatorInfo.LcInputCsvFilePath;
            if (!string.IsNullOrEmpty(lcInputCsv))
            {
                UploadFile(requestId, lcInputCsv, ListBatchWebConsts.PROPERTY_LC_INPUT_CSV_FILE_PATH);
            }

            // PropertyReplace
            string propertyReplace = listCreatorInfo.PropertyReplace;
            if (!string.IsNullOrEmpty(propertyReplace))
            {
                // A trailing or doubled semicolon produces an empty path, which UploadFile rejects
                // because File.Exists returns false for it.
                string[] replaceFilePaths = propertyReplace.Split(ListBatchWebConsts.SEMICOLON_SEPARATOR.ToCharArray());
                foreach (string replaceFilePath in replaceFilePaths)
                {
                    UploadFile(requestId, replaceFilePath, ListBatchWebConsts.PROPERTY_PROPERTY_REPLACE);
                }
            }

            // PrintProperties(Eval FormLayout, Eval Portal Layout, DataLink, Summary Layout)
            foreach (var prop in listCreatorInfo.PrintProperties)
            {
                // Properties not flagged ToUpload, or with an empty value, are sent as they stand
                // inside the input data and not as files.
                if (prop.ToUpload && !string.IsNullOrEmpty(prop.Value))
                {
                    // An existing directory wins over the comma-separated reading, so a value that
                    // names a folder uploads every file directly in it. Each file is tagged with
                    // prop.Name so it can be told apart from other print properties.
                    if (Directory.Exists(prop.Value))
                    {
                        // when the value is directory path (for DataLink)
                        string[] directoryFiles = Directory.GetFiles(prop.Value);
                        foreach (string directoryFile in directoryFiles)
                        {
                            UploadFile(requestId, directoryFile, ListBatchWebConsts.PROPERTY_PRINT_PROPERTIES, prop.Name);
                        }
                    }
                    else
                    {
                        // when the value is a comma separated file paths list. (for EvalFormLayout, EvalPortalLayout)
                        string[] lstFilePaths = prop.Value.Split(ListBatchWebConsts.COMMA_SEPARATOR.ToCharArray());
                        foreach (string filePath in lstFilePaths)
                        {
                            UploadFile(requestId, filePath, ListBatchWebConsts.PROPERTY_PRINT_PROPERTIES, prop.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uploads web user report info files
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        private void UploadWebUserReportInfoFiles(string requestId, WebUserReportInfo userReportInfo)
        {
            // Each template file is sent with a null property name, so the uploaded metadata has
            // no property tag; the dictionary key is not sent either.
            foreach (string fileType in userReportInfo.UploadTemplatePath.Keys)
            {
                UploadFile(requestId, userReportInfo.UploadTemplatePath[fileType], null);
            }
        }

        /// <summary>
        /// Uploads one file to Web Server.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="filePath">File path</param>
        /// <param name="propertyName">property name</param>
        private void UploadFile(string requestId, string filePath, string propertyName)
        {
            // Convenience overload for files that do not belong to a print property.
            UploadFile(requestId, filePath, propertyName, null);
        }

        /// <summary>
        /// Uploads one file to Web Server.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="filePath">File path</param>
        /// <param name="propertyName">property name</param>
        /// <param name="printPropetyDispId">the display Id of the print-property</param>
        private void UploadFile(string requestId, string filePath, string propertyName, string printPropetyDispId)
        {
            if (!File.Exists(filePath))
            {
                throw new WebClientException("Cannot upload a non-existing file = " + filePath);
            }

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("uploadFile").Path(requestId);

            List<Attachment> atts = new List<Attachment>();

            // Only the bare file name is sent, so two uploads with the same name from different
            // folders carry the same FileName.
            WebFileInfo fileInfo = new WebFileInfo()
            {
                FileName = Path.GetFileName(filePath),
                PropertyName = propertyName,
                PrintPropertyDispId = printPropetyDispId
            };

            atts.Add(new Attachment(ListBatchWebConsts.ATTACHMENT_ID_FILE_INFO, WebClient.CONTENT_TYPE_APPLICATION_JSON, fileInfo));
            // The file is opened read-only with FileShare.Read, so other readers can keep it open
            // at the same time, while a process writing to it makes the open fail.
            atts.Add(new Attachment(ListBatchWebConsts.ATTACHMENT_ID_FILE, WebClient.CONTENT_TYPE_APPLICATION_OCTET_STREAM, File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read)));
            using Response response = webClient.Post(atts);

            // Any non-OK status ends the whole upload sequence with the server's message.
            if (response.Status != Response.STATUS_OK)
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Generates report.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="inputData">WebInputData</param>
        /// <returns>WebResultData</returns>
        public WebResultData GenerateReport(string requestId, WebInputData inputData)
        {
            // Everything in the try, including the loading of configuration and the JSON work, has
            // its exceptions either passed through as-is or wrapped.
            try
            {
                if (string.IsNullOrEmpty(requestId))
                {
                    throw new WebClientException("Request Id must not be null or empty");
                }

                if (inputData == null)
                {
                    throw new WebClientException("WebInputData must not be null");
                }

                // Load TypeConverter.xml
                TypeConverterConfig.Load(ConfigPath, "TypeConverter.xml");

                // Variable to carry all the output data from the report-generation web-api calls
                WebResultData resultData = null;

                // Set Lb Service Culture
                if (string.IsNullOrEmpty(inputData.LbCulture))
                {
                    // Writes into the caller's object; it has to happen before grouping so that
                    // every cloned group carries the culture.
                    inputData.LbCulture = lbCulture;
                }

                // Group the print types together.
                var dicPrintTypeGroup = GroupByPrintType(inputData);

                // The keys are copied into a list first, and each group gets its own WebClient
                // because Path appends to the client's URL.
                List<string> printTypeGroups = dicPrintTypeGroup.Keys.ToList();
                foreach (string printTypeGroup in printTypeGroups)
                {
                    WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
                    webClient.Path("generateReport").Path(requestId).Path(printTypeGroup);
                    webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;
                    webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

                    var webInputData = dicPrintTypeGroup[printTypeGroup];

                    // generate report /////////////////////
                    Response response = webClient.Post(webInputData);
                    if (response.Status == Response.STATUS_OK)
                    {
                        WebResultData responseResultData = response.GetEntityAsJsonObject<WebResultData>();
                        // A reply with OK status can still report a failure. The exception is
                        // rebuilt from the type name, message and stack trace and thrown, which
                        // skips the remaining groups and discards results already merged.
                        if (!String.IsNullOrEmpty(responseResultData.ExceptionTypeName))
                        {
                            // exception has occurred
                            BaseWebListException webOriginalException = WebListExceptionFactory.CreateException(
                                                                            responseResultData.ExceptionTypeName,
                                                                            responseResultData.ExceptionMessage,
                                                                            responseResultData.ExceptionStackTrace);

                            throw webOriginalException;
                        }
                        else
                        {
                            // No exception occured.
                            if (resultData != null)
                            {
                                // when other print-type-group has returned result
                                resultData.OutputDataList.AddRange(responseResultData.OutputDataList);
                                resultData.DeleteTemplateReportIdList.AddRange(responseResultData.DeleteTemplateReportIdList);
                                resultData.LcMultiNodDataReportIdList.AddRange(responseResultData.LcMultiNodDataReportIdList);
                            }
                            else
                            {
                                // when this is the first group to return result
                                resultData = responseResultData;
                            }
                        }
                    }
                    else
                    {
                        throw new WebServerException(response.Status, response.GetEntityAsString());
                    }
                }

                return resultData;
            }
            catch (BaseWebListException)
            {
                throw;
            }
            catch (WebServerException)
            {
                throw;
            }
            catch (WebClientException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped with an empty message, keeping the original as the
                // inner exception.
                throw new WebClientException("", ex);
            }
        }

        /// <summary>
        /// Downloads user report files
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        /// <returns>WebUserReportResult</returns>
        public WebUserReportResult DownloadCustomFiles(string requestId, WebUserReportInfo userReportInfo)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (userReportInfo == null)
            {
                throw new WebClientException("WebUserReportInfo must not be null");
            }

            ValidateForDownloadCustomFiles(userReportInfo);

            WebUserReportResult webUserReportResult = PrepareCustomFiles(requestId, userReportInfo);

            // ErrorDetails is read without a null check, so the prepared result is expected to
            // always carry that list.
            if (webUserReportResult.ErrorDetails.Count > 0)
            {
                return webUserReportResult;
            }

            // Create a new WebUserReportResult to save file names downloaded
            WebUserReportResult downloadedWebUserReportResult = new WebUserReportResult();

            List<string> uploadFiles = webUserReportResult.FileList;
            foreach (string fileName in uploadFiles)
            {
                string downloadFileName = DownloadCustomFile(requestId, userReportInfo.OutputDir, fileName);
                downloadedWebUserReportResult.FileList.Add(downloadFileName);
            }

            return downloadedWebUserReportResult;
        }

        /// <summary>
        /// Validates for download custom files
        /// </summary>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        private void ValidateForDownloadCustomFiles(WebUserReportInfo userReportInfo)
        {
            // Unlike upload, download checks only presence: ReportId and OutputDir must be
            // non-empty, with no character or length rules.
            if (!ValidateUtil.ValidateRequired(userReportInfo.ReportId))
            {
                throw new WebClientException("Report Id must not be null or empty.");
            }

            if (!ValidateUtil.ValidateRequired(userReportInfo.OutputDir))
            {
                throw new WebClientException("Output directory must not be null or empty.");
            }
        }

        /// <summary>
        /// Prepares for downloading the custom files
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        /// <returns>WebUserReportResult</returns>
        private WebUserReportResult PrepareCustomFiles(string requestId, WebUserReportInfo userReportInfo)
        {
            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("prepareCustomFiles").Path(requestId);
            webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

            Response response = webClient.Post(userReportInfo);

            if (response.Status == Response.STATUS_OK)
            {
                return response.GetEntityAsJsonObject<WebUserReportResult>();
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Downloads one custom file from Web Server.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="outputPath">Output directory</param>
        /// <param name="fileName">File name</param>
        /// <returns>downloaded file path</returns>
        private string DownloadCustomFile(string requestId, string outputPath, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new WebClientException("Filename must not be null or empty");
            }

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("downloadCustomFile").Path(requestId).Path(fileName);
            webClient.ContentType = WebClient.CONTENT_TYPE_TEXT_PLAIN;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_OCTET_STREAM;

            Response response = webClient.Get();

            string downloadFileName = null;
            if (response.Status == Response.STATUS_OK)
            {
                if (string.IsNullOrEmpty(outputPath))
                {
                    downloadFileName = fileName;
                }
                else
                {
                    downloadFileName = Path.Combine(outputPath, fileName);
                }

                // The path check runs after a successful response but before writing, so a
                // server-supplied name such as "..\x.xlsx" throws and nothing is saved.
                EnsureWithinDirectory(outputPath, downloadFileName);
                response.SaveEntityAsFile(downloadFileName);
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }

            return Path.GetFullPath(downloadFileName);
        }

        /// <summary>
        /// Checks that a download file path resolves inside the output directory.
        /// </summary>
        /// <param name="outputPath">Output directory</param>
        /// <param name="downloadFileName">download file path</param>
        private static void EnsureWithinDirectory(string outputPath, string downloadFileName)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(outputPath) ? "." : outputPath);
            // The trailing separator stops a sibling folder passing the prefix test: with base
            // "C:\out\", the target "C:\output\a.pdf" fails, while "C:\out\a.pdf" passes.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }

            string target = Path.GetFullPath(downloadFileName);
            // The comparison ignores case, so "C:\OUT\a.pdf" counts as inside "C:\out\".
            if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new WebClientException("File name resolves outside of the output directory = " + downloadFileName);
            }
        }

        /// <summary>
        /// Registers for custom files
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        /// <returns>WebUserReportResult</returns>
        private WebUserReportResult RegisterCustomFiles(string requestId, WebUserReportInfo userReportInfo)
        {
            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("registerCustomFiles").Path(requestId);
            webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

            Response response = webClient.Post(userReportInfo);

            if (response.Status == Response.STATUS_OK)
            {
                return response.GetEntityAsJsonObject<WebUserReportResult>();
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Group web input data by print type.
        /// </summary>
        /// <param name="inputData">web input data</param>
        /// <returns>grouped web input data</returns>
        private Dictionary<string, WebInputData> GroupByPrintType(WebInputData inputData)
        {
            // group print info by print type
            var dicGroup = new Dictionary<string, WebInputData>();
            var lstPrintInfo = inputData.PrintInfoList;

            var lstLCPrintInfo = lstPrintInfo.Where(listPrintTypes).OrderBy(listSort).ToList();
            var lstReportPrintInfo = lstPrintInfo.Where(reportPrintTypes).OrderBy(reportSort).ToList();
            var lstReportSvfUcxPrintInfo = lstPrintInfo.Where(reportSvfUcxPrintTypes).OrderBy(reportSvfUcxSort).ToList();

            int lstIndex = 0;
            // An empty group gets no entry, so no request is sent for it and its print infos take
            // no numbers.
            if (lstLCPrintInfo != null && lstLCPrintInfo.Count > 0)
            {
                dicGroup.Add(ListBatchWebConsts.PRINTTYPE_GROUP_LC, CloneWebInputDataForPrintTypeGroup(inputData, lstLCPrintInfo, lstIndex));
                lstIndex = lstIndex + lstLCPrintInfo.Count;
            }

            if (lstReportPrintInfo != null && lstReportPrintInfo.Count > 0)
            {
                dicGroup.Add(ListBatchWebConsts.PRINTTYPE_GROUP_EX, CloneWebInputDataForPrintTypeGroup(inputData, lstReportPrintInfo, lstIndex));
                lstIndex = lstIndex + lstReportPrintInfo.Count;
            }

            // lstIndex is not advanced after this group because it is the last one.
            if (lstReportSvfUcxPrintInfo != null && lstReportSvfUcxPrintInfo.Count > 0)
            {
                dicGroup.Add(ListBatchWebConsts.PRINTTYPE_GROUP_SVFUCX, CloneWebInputDataForPrintTypeGroup(inputData, lstReportSvfUcxPrintInfo, lstIndex));
            }
            return dicGroup;
        }

        /// <summary>
        /// Clone web input data for print type group.
        /// </summary>
        /// <param name="origInputData">original input data</param>
        /// <param name="printInfoList">print info list</param>
        /// <param name="printInfoStartIndex">print info start index</param>
        /// <returns>clone object</returns>
        private WebInputData CloneWebInputDataForPrintTypeGroup(WebInputData origInputData, List<WebPrintInfo> printInfoList, int printInfoStartIndex)
        {
            String json = JsonConverter.Serialize(origInputData);
            WebInputData clonedWebInputData = JsonConverter.Deserialize<WebInputData>(json);

            // The clone's list is emptied and refilled from printInfoList, which decides both
            // which entries remain and their order.
            clonedWebInputData.PrintInfoList.Clear();

            // clear print info list and re-add print info ordered by the given printInfoList parameter
            for (int i = 0; i < printInfoList.Count; i++)
            {
                // Assumes AddPrintInfo appends at the end, so index i is the entry just added; its
                // No is then replaced by the running group-wide number.
                clonedWebInputData.AddPrintInfo(printInfoList[i]);
                clonedWebInputData.PrintInfoList[i].No = printInfoStartIndex;
                printInfoStartIndex++;
            }

            return clonedWebInputData;
        }

        /// <summary>
        /// Downloads report files from Web Server.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="outputPath">Output directory</param>
        /// <param name="filename">file name</param>
        /// <param name="lstOutputData">WebOutputData</param>
        public void DownloadReports(string requestId, string outputPath, string filename, List<WebOutputData> lstOutputData)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (lstOutputData == null)
            {
                throw new WebClientException("OutputData Object list must not be null");
            }

            foreach (WebOutputData outData in lstOutputData)
            {
                if (string.IsNullOrEmpty(outData.ExceptionTypeName) && !string.IsNullOrEmpty(outData.ReportFile))
                {
                    // create a file name
                    string convertedFileName = "";

                    if (!string.IsNullOrEmpty(filename))
                    {
                        // get extentions from return file name
                        string ext = Path.GetExtension(outData.ReportFile);
                        if (!string.IsNullOrEmpty(ext))
                        {
                            // when has an original extention
                            convertedFileName = filename + ext;
                        }
                        else
                        {
                            // when no extention is in the return file name
                            convertedFileName = filename;
                        }
                    }
                    else
                    {
                        // when no file name is inputted
                        convertedFileName = outData.ReportFile;
                    }

                    // The server is still asked for ReportFile; only the local name changes.
                    DownloadReport(requestId, outputPath, outData.ReportFile, convertedFileName);
                }
            }
        }

        /// <summary>
        ///  Downloads one report file from Web Server.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="outputPath">Output directory</param>
        /// <param name="fileName">file name</param>
        /// <returns>downloaded file path</returns>
        public string DownloadReport(string requestId, string outputPath, string fileName)
        {
            return DownloadReport(requestId, outputPath, fileName, fileName);
        }

        /// <summary>
        ///  Downloads one report file from Web Server and saves it under the given name.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="outputPath">Output directory</param>
        /// <param name="fileName">file name</param>
        /// <param name="saveFileName">file name to save as</param>
        /// <returns>downloaded file path</returns>
        private string DownloadReport(string requestId, string outputPath, string fileName, string saveFileName)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new WebClientException("Filename must not be null or empty");
            }

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("downloadReport").Path(requestId).Path(fileName);
            webClient.ContentType = WebClient.CONTENT_TYPE_TEXT_PLAIN;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_OCTET_STREAM;

            Response response = webClient.Get();

            string downloadFileName = null;
            if (response.Status == Response.STATUS_OK)
            {
                if (string.IsNullOrEmpty(outputPath))
                {
                    downloadFileName = saveFileName;
                }
                else
                {
                    downloadFileName = Path.Combine(outputPath, saveFileName);
                }

                // Rejects save names that climb out of the output directory, such as a filename
                // argument of "..\r", before anything is written.
                EnsureWithinDirectory(outputPath, downloadFileName);
                response.SaveEntityAsFile(downloadFileName);
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }

            return downloadFileName;
        }

        /// <summary>
        /// Gets output data of List or LboxPrint run.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="printType">the print-type</param>
        /// <returns>WebListOutputData List</returns>
        public WebListOutputData GetListOutputData(string requestId, WebPrintType printType)
        {
            return GetListOutputData(requestId, null, printType);
        }

        /// <summary>
        /// Gets output data of List or LboxPrint run.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project id</param>
        /// <param name="printType">the print-type</param>
        /// <returns>WebListOutputData List</returns>
        public WebListOutputData GetListOutputData(string requestId, string projectId, WebPrintType printType)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            WebListOutputDataCondition condition = new WebListOutputDataCondition();
            condition.RequestId = requestId;
            // ProjectId stays unset when empty, so an empty string and null are sent the same way.
            if (!String.IsNullOrEmpty(projectId))
            {
                condition.ProjectId = projectId;
            }
            condition.PrintType = printType;

            string printTypeGroup = "";
            if (printType == WebPrintType.EXCELX)
            {
                printTypeGroup = ListBatchWebConsts.PRINTTYPE_GROUP_EX;
            }
            else if (printType == WebPrintType.SVFUCX)
            {
                printTypeGroup = ListBatchWebConsts.PRINTTYPE_GROUP_SVFUCX;
            }
            else
            {
                printTypeGroup = ListBatchWebConsts.PRINTTYPE_GROUP_LC;
            }

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("getListOutputData").Path(requestId).Path(printTypeGroup);
            webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

            Response response = webClient.Post(condition);

            if (response.Status == Response.STATUS_OK)
            {
                var outputDataList = response.GetEntityAsJsonObject<List<WebListOutputData>>();

                // Only the first entry of the returned list is used; an empty list yields null
                // instead of an exception.
                if (outputDataList.Count > 0)
                {
                    return outputDataList[0];
                }

                return null;
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Gets report customize key list which has been registered.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="reportId">Report Id</param>
        /// <returns>customize key list</returns>
        public List<string> GetCustomizedReportKeyList(string requestId, string projectId, string reportId)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (string.IsNullOrEmpty(reportId))
            {
                throw new WebClientException("Report Id must not be null or empty");
            }

            WebReportInfoCondition reportInfoCondition = new WebReportInfoCondition();
            if (!String.IsNullOrEmpty(projectId))
            {
                reportInfoCondition.ProjectId = projectId;
            }
            reportInfoCondition.ReportId = reportId;

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("getCustomizedReportKeyList").Path(requestId);
            webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

            Response response = webClient.Post(reportInfoCondition);

            if (response.Status == Response.STATUS_OK)
            {
                return response.GetEntityAsJsonObject<List<string>>();
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Gets report customize key list which has been registered.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="reportId">Report Id</param>
        /// <returns>customize key list</returns>
        public List<string> GetCustomizedReportKeyList(string requestId, string reportId)
        {
            return GetCustomizedReportKeyList(requestId, null, reportId);
        }

        /// <summary>
        /// Deletes customized user report.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="reportId">Report Id</param>
        /// <param name="customizeKey">Customize Key</param>
        public void DeleteCustomizedReport(string requestId, string projectId, string reportId, string customizeKey)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (string.IsNullOrEmpty(reportId))
            {
                throw new WebClientException("Report Id must not be null or empty");
            }

            WebReportInfoCondition reportInfoCondition = new WebReportInfoCondition();
            if (!String.IsNullOrEmpty(projectId))
            {
                reportInfoCondition.ProjectId = projectId;
            }
            reportInfoCondition.ReportId = reportId;
            reportInfoCondition.CustomizeKey = customizeKey;

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("deleteCustomizedReport").Path(requestId);
            webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

            using Response response = webClient.Post(reportInfoCondition);

            if (response.Status != Response.STATUS_OK)
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Download report create config template
        /// </summary>
        /// <param name="outputDir">Output Directory</param>
        /// <returns>file path</returns>
        public string DownloadReportCreateConfigTemplate(string outputDir)
        {
            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("downloadReportCreateConfigTemplate");
            webClient.ContentType = WebClient.CONTENT_TYPE_TEXT_PLAIN;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_OCTET_STREAM;

            Response response = webClient.Get();

            string downloadFileName = null;
            if (response.Status == Response.STATUS_OK)
            {
                if (string.IsNullOrEmpty(outputDir))
                {
                    downloadFileName = "ReportConfig.xlsx";
                }
                else
                {
                    downloadFileName = Path.Combine(outputDir, "ReportConfig.xlsx");
                }

                response.SaveEntityAsFile(downloadFileName);
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }

            return downloadFileName;
        }

        /// <summary>
        /// Creates report.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        /// <returns>WebUserReportResult</returns>
        public WebUserReportResult CreateReport(string requestId, WebUserReportInfo userReportInfo)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (userReportInfo == null)
            {
                throw new WebClientException("WebUserReportInfo must not be null");
            }

            ValidateForCreateReport(userReportInfo);

            // The files must be on the server before createReport is posted, so the upload runs
            // first and any failure throws before the create request.
            UploadWebUserReportInfoFiles(requestId, userReportInfo);

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("createReport").Path(requestId);
            webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

            Response response = webClient.Post(userReportInfo);

            if (response.Status == Response.STATUS_OK)
            {
                return response.GetEntityAsJsonObject<WebUserReportResult>();
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Validates for create report
        /// </summary>
        /// <param name="userReportInfo">WebUserReportInfo</param>
        private void ValidateForCreateReport(WebUserReportInfo userReportInfo)
        {
            if (!ValidateUtil.ValidateRequired(userReportInfo.ReportId))
            {
                throw new WebClientException("Report Id must not be null or empty.");
            }

            if (!ValidateUtil.ValidateAllHankaku(userReportInfo.ReportId))
            {
                throw new WebClientException("Report Id contains full-width characters.");
            }

            if (!ValidateUtil.ValidateMaxLength(userReportInfo.ReportId, 30, false))
            {
                throw new WebClientException("Report Id exceeds the maximum length.");
            }

            if (!ValidateUtil.ValidateInvalidFilenameChars(userReportInfo.ReportId))
            {
                throw new WebClientException("Report Id contains invalid characters.");
            }

            if (userReportInfo.UploadTemplatePath == null || userReportInfo.UploadTemplatePath.Count == 0)
            {
                throw new WebClientException("UploadTemplatePath does not contain any files for uploading.");
            }

            if (!userReportInfo.UploadTemplatePath.ContainsKey(WebUserReportInfo.TEMPLATE))
            {
                throw new WebClientException("UploadTemplatePath does not contain layout file for uploading.");
            }

            if (!userReportInfo.UploadTemplatePath.ContainsKey(WebUserReportInfo.CONFIG))
            {
                throw new WebClientException("UploadTemplatePath does not contain configuration file for uploading.");
            }

            foreach (var entry in userReportInfo.UploadTemplatePath)
            {
                if (!File.Exists(entry.Value))
                {
                    throw new WebClientException(String.Format("The file for upload does not exists.[Key:{0}]", entry.Key));
                }
            }
        }

        /// <summary>
        /// Gets ReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="withCustomizeKeys">whether to get CustomizeKeys</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetAllReportList(string requestId, string projectId, Boolean withCustomizeKeys)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            WebReportInfoCondition reportInfoCondition = new WebReportInfoCondition();
            reportInfoCondition.ProjectId = projectId;
            reportInfoCondition.WithCustomizeKeys = withCustomizeKeys;

            return GetReportInfoList(requestId, reportInfoCondition, "getAllReportList");
        }

        /// <summary>
        /// Gets ReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetAllReportList(string requestId, string projectId)
        {
            return GetAllReportList(requestId, projectId, false);
        }

        /// <summary>
        /// Gets ReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="withCustomizeKeys">whether to get CustomizeKeys</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetAllReportList(string requestId, Boolean withCustomizeKeys)
        {
            return GetAllReportList(requestId, null, withCustomizeKeys);
        }

        /// <summary>
        /// Gets ReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetAllReportList(string requestId)
        {
            return GetAllReportList(requestId, null, false);
        }

        /// <summary>
        /// Gets UserReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="withCustomizeKeys">whether to get CustomizeKeys</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetAllUserReportList(string requestId, string projectId, Boolean withCustomizeKeys)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            WebReportInfoCondition reportInfoCondition = new WebReportInfoCondition();
            reportInfoCondition.ProjectId = projectId;
            reportInfoCondition.WithCustomizeKeys = withCustomizeKeys;

            return GetReportInfoList(requestId, reportInfoCondition, "getAllUserReportList");
        }

        /// <summary>
        /// Gets UserReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetAllUserReportList(string requestId, string projectId)
        {
            return GetAllUserReportList(requestId, projectId, false);
        }

        /// <summary>
        /// Gets UserReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="withCustomizeKeys">whether to get CustomizeKeys</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetAllUserReportList(string requestId, Boolean withCustomizeKeys)
        {
            return GetAllUserReportList(requestId, null, withCustomizeKeys);
        }

        /// <summary>
        /// Gets UserReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetAllUserReportList(string requestId)
        {
            return GetAllUserReportList(requestId, null, false);
        }

        /// <summary>
        /// Gets UserReportInfo or UserReport List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="userReportKey">user report key</param>
        /// <param name="withCustomizeKeys">whether to get UserreportInfo or UserReportCustomized</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetUserReportList(string requestId, string projectId, string userReportKey, Boolean withCustomizeKeys)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            WebReportInfoCondition reportInfoCondition = new WebReportInfoCondition();
            reportInfoCondition.ProjectId = projectId;
            reportInfoCondition.UserReportKey = userReportKey;
            reportInfoCondition.WithCustomizeKeys = withCustomizeKeys;

            return GetReportInfoList(requestId, reportInfoCondition, "getUserReportList");
        }

        /// <summary>
        /// Gets UserReportInfo or UserReport List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="userReportKey">user report key</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetUserReportList(string requestId, string projectId, string userReportKey)
        {
            return GetUserReportList(requestId, projectId, userReportKey, false);
        }

        /// <summary>
        /// Gets UserReportInfo or UserReport List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="userReportKey">user report key</param>
        /// <param name="withCustomizeKeys">whether to get UserreportInfo or UserReportCustomized</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetUserReportList(string requestId, string userReportKey, Boolean withCustomizeKeys)
        {
            return GetUserReportList(requestId, null, userReportKey, withCustomizeKeys);
        }

        /// <summary>
        /// Gets UserReportInfo or UserReport List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="userReportKey">user report key</param>
        /// <returns>ReportInfo List</returns>
        public List<WebReportInfo> GetUserReportList(string requestId, string userReportKey)
        {
            return GetUserReportList(requestId, null, userReportKey, false);
        }

        /// <summary>
        /// Gets ReportInfo List which has reportInfo
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="reportInfoCondition">report condition</param>
        /// <param name="urlKey">url condtion</param>
        /// <returns>ReportInfo List</returns>
        private List<WebReportInfo> GetReportInfoList(string requestId, WebReportInfoCondition reportInfoCondition, string urlKey)
        {
            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path(urlKey).Path(requestId);
            webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;
            webClient.AcceptType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

            Response response = webClient.Post(reportInfoCondition);

            if (response.Status == Response.STATUS_OK)
            {
                return response.GetEntityAsJsonObject<List<WebReportInfo>>();
            }
            else
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Deletes user report.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="reportId">Report Id</param>
        public void DeleteUserReport(string requestId, string reportId)
        {
            DeleteUserReport(requestId, null, reportId);
        }

        /// <summary>
        /// Deletes user report.
        /// </summary>
        /// <param name="requestId">Request Id</param>
        /// <param name="projectId">Project Id</param>
        /// <param name="reportId">Report Id</param>
        public void DeleteUserReport(string requestId, string projectId, string reportId)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            if (string.IsNullOrEmpty(reportId))
            {
                throw new WebClientException("Report Id must not be null or empty");
            }

            WebReportInfoCondition reportInfoCondition = new WebReportInfoCondition();
            reportInfoCondition.ProjectId = projectId;
            reportInfoCondition.ReportId = reportId;

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            webClient.Path("deleteUserReport").Path(requestId);
            webClient.ContentType = WebClient.CONTENT_TYPE_APPLICATION_JSON;

            using Response response = webClient.Post(reportInfoCondition);

            if (response.Status != Response.STATUS_OK)
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }

        /// <summary>
        /// Cleans up any files used in several client's APIs.
        /// <para>Please use this method at the end of an process that requires communicating with the server.</para>
        /// </summary>
        /// <param name="requestId">Request Id</param>
        public void CleanUp(string requestId)
        {
            if (string.IsNullOrEmpty(requestId))
            {
                throw new WebClientException("Request Id must not be null or empty");
            }

            WebClient webClient = WebClient.Create(ServiceUrl, UserName, Password);
            // The two Path calls append in order, giving cleanUp/{requestId}, the same as the
            // chained form used elsewhere.
            webClient.Path("cleanUp");
            webClient.Path(requestId);

            using Response response = webClient.Get();

            if (response.Status != Response.STATUS_OK)
            {
                throw new WebServerException(response.Status, response.GetEntityAsString());
            }
        }
    }
}
