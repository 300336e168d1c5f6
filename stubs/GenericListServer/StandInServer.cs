// Stand-in for the GenericList Web API server, which can't be had here. It answers the paths that
// GenericListClient calls, keeps one work folder per request id under the system temp folder and its
// report registry in memory. Report rendering is not rebuilt: a report is a text file made of the
// uploaded input CSV files, and the report-creation config template is a placeholder file.
// Authorization is not checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using GenericList.Service.Common.Consts;
using GenericList.Service.Common.Model;
using GenericList.Service.Common.Model.Input;
using GenericList.Service.Common.Model.Output;
using GenericList.Service.Common.Util;

namespace GenericListServer
{
    /// <summary>
    /// Stand-in GenericList Web API server on HttpListener.
    /// </summary>
    public class StandInServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string basePath;
        private readonly string workRoot = Path.Combine(Path.GetTempPath(), "GenericListServer");

        // report id -> customize key -> file name -> file
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, byte[]>>> customizations = new Dictionary<string, Dictionary<string, Dictionary<string, byte[]>>>();

        // user report id -> file name -> file
        private readonly Dictionary<string, Dictionary<string, byte[]>> userReports = new Dictionary<string, Dictionary<string, byte[]>>();

        // request id -> reports generated in it
        private readonly Dictionary<string, List<WebListOutputData>> outputs = new Dictionary<string, List<WebListOutputData>>();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="prefix">loopback prefix, e.g. http://127.0.0.1:8085/genericlist/</param>
        public StandInServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
            basePath = new Uri(prefix).AbsolutePath;
        }

        /// <summary>
        /// Starts answering requests on a background thread.
        /// </summary>
        public void Start()
        {
            listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public void Stop()
        {
            listener.Close();
        }

        private void Run()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            byte[] body;
            try
            {
                string[] path = context.Request.Url.AbsolutePath.Substring(basePath.Length).Split('/').Select(Uri.UnescapeDataString).ToArray();
                body = Dispatch(path, context.Request);
                context.Response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                bool notFound = ex is FileNotFoundException || ex is DirectoryNotFoundException || ex is KeyNotFoundException;
                context.Response.StatusCode = notFound ? 404 : 500;
                body = Encoding.UTF8.GetBytes(ex.Message);
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private byte[] Dispatch(string[] path, HttpListenerRequest request)
        {
            switch (path[0])
            {
                case "getRequestId":
                    string requestId = Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(Folder(requestId));
                    outputs[requestId] = new List<WebListOutputData>();
                    return Encoding.UTF8.GetBytes(requestId);
                case "uploadFile":
                    Upload(path[1], request);
                    return new byte[0];
                case "generateReport":
                    return Json(Generate(path[1], Read<WebInputData>(request)));
                case "downloadReport":
                    return File.ReadAllBytes(Path.Combine(Folder(path[1]), path[2]));
                case "getListOutputData":
                    WebListOutputDataCondition condition = Read<WebListOutputDataCondition>(request);
                    return Json(outputs[path[1]].Where(o => o.PrintType == condition.PrintType).ToList());
                case "registerCustomFiles":
                    WebUserReportInfo custom = Read<WebUserReportInfo>(request);
                    Dictionary<string, byte[]> customFiles = Uploaded(path[1], custom);
                    if (!customizations.ContainsKey(custom.ReportId))
                    {
                        customizations[custom.ReportId] = new Dictionary<string, Dictionary<string, byte[]>>();
                    }
                    customizations[custom.ReportId][custom.CustomizeKey] = customFiles;
                    return Json(new WebUserReportResult() { FileList = customFiles.Keys.ToList() });
                case "prepareCustomFiles":
                    return Json(Prepare(path[1], Read<WebUserReportInfo>(request)));
                case "downloadCustomFile":
                    return File.ReadAllBytes(Path.Combine(Folder(path[1]), "custom", path[2]));
                case "getCustomizedReportKeyList":
                    WebReportInfoCondition keyCondition = Read<WebReportInfoCondition>(request);
                    return Json(customizations.TryGetValue(keyCondition.ReportId, out var keys) ? keys.Keys.ToList() : new List<string>());
                case "deleteCustomizedReport":
                    WebReportInfoCondition deleteCondition = Read<WebReportInfoCondition>(request);
                    if (!customizations.TryGetValue(deleteCondition.ReportId, out var reportKeys) || !reportKeys.Remove(deleteCondition.CustomizeKey ?? ""))
                    {
                        throw new KeyNotFoundException("Customized report is not registered: " + deleteCondition.ReportId);
                    }
                    if (reportKeys.Count == 0)
                    {
                        customizations.Remove(deleteCondition.ReportId);
                    }
                    return new byte[0];
                case "createReport":
                    WebUserReportInfo userReport = Read<WebUserReportInfo>(request);
                    userReports[userReport.ReportId] = Uploaded(path[1], userReport);
                    return Json(new WebUserReportResult() { FileList = userReports[userReport.ReportId].Keys.ToList() });
                case "getAllReportList":
                    return Json(ReportInfoList(customizations.Keys.Union(userReports.Keys), Read<WebReportInfoCondition>(request)));
                case "getAllUserReportList":
                    return Json(ReportInfoList(userReports.Keys, Read<WebReportInfoCondition>(request)));
                case "getUserReportList":
                    WebReportInfoCondition userCondition = Read<WebReportInfoCondition>(request);
                    return Json(ReportInfoList(userReports.Keys.Where(id => id == userCondition.UserReportKey), userCondition));
                case "deleteUserReport":
                    WebReportInfoCondition userDeleteCondition = Read<WebReportInfoCondition>(request);
                    if (!userReports.Remove(userDeleteCondition.ReportId))
                    {
                        throw new KeyNotFoundException("User report is not registered: " + userDeleteCondition.ReportId);
                    }
                    return new byte[0];
                case "downloadReportCreateConfigTemplate":
                    return Encoding.UTF8.GetBytes("Placeholder of the report-creation config template (ReportConfig.xlsx): the GenericList stand-in server has no Excel template.\n");
                case "cleanUp":
                    Directory.Delete(Folder(path[1]), true);
                    outputs.Remove(path[1]);
                    return new byte[0];
                default:
                    throw new KeyNotFoundException("Unknown path: " + string.Join("/", path));
            }
        }

        /// <summary>
        /// Stores the file of a multipart body as WebClient writes it for a List of Attachment.
        /// </summary>
        private void Upload(string requestId, HttpListenerRequest request)
        {
            byte[] body = ReadBytes(request);
            byte[] delimiter = Encoding.ASCII.GetBytes("--" + request.ContentType.Split("boundary=")[1]);
            WebFileInfo fileInfo = null;
            byte[] file = null;
            int start = body.AsSpan().IndexOf(delimiter) + delimiter.Length;
            int length;
            while ((length = body.AsSpan(start).IndexOf(delimiter)) >= 0)
            {
                // a part: newline, headers, blank line, content, newline
                byte[] part = body.AsSpan(start, length).ToArray();
                string text = Encoding.Latin1.GetString(part);
                string newLine = text.StartsWith("\r\n") ? "\r\n" : "\n";
                int headerEnd = text.IndexOf(newLine + newLine);
                string id = text.Substring(0, headerEnd).Split(newLine).First(h => h.StartsWith("Content-ID:")).Substring(11).Trim(' ', '<', '>');
                byte[] content = part.AsSpan(headerEnd + 2 * newLine.Length, part.Length - headerEnd - 3 * newLine.Length).ToArray();
                if (id == ListBatchWebConsts.ATTACHMENT_ID_FILE_INFO)
                {
                    fileInfo = JsonConverter.Deserialize<WebFileInfo>(Encoding.UTF8.GetString(content));
                }
                else if (id == ListBatchWebConsts.ATTACHMENT_ID_FILE)
                {
                    file = content;
                }
                start += length + delimiter.Length;
            }
            File.WriteAllBytes(Path.Combine(Folder(requestId), Path.GetFileName(fileInfo.FileName)), file);
        }

        /// <summary>
        /// Writes one report a print from the uploaded input CSV files.
        /// </summary>
        private WebResultData Generate(string requestId, WebInputData inputData)
        {
            StringBuilder csvData = new StringBuilder();
            foreach (string csvPath in inputData.InputCsvFilePathDic.Values)
            {
                string uploaded = Path.Combine(Folder(requestId), Path.GetFileName(csvPath));
                if (!File.Exists(uploaded))
                {
                    return new WebResultData()
                    {
                        ExceptionTypeName = "GenericList.Runtime.Listrante.Exceptions.DataNotFoundException",
                        ExceptionMessage = "Input data not found: " + Path.GetFileName(csvPath),
                        ExceptionStackTrace = Environment.StackTrace
                    };
                }
                csvData.Append(File.ReadAllText(uploaded));
            }

            WebResultData resultData = new WebResultData();
            foreach (WebPrintInfo printInfo in inputData.PrintInfoList)
            {
                string reportFile = string.Format("report_{0}_{1}.txt", printInfo.No, printInfo.PrintType);
                File.WriteAllText(Path.Combine(Folder(requestId), reportFile), string.Format("{0} No.{1}\n{2}", printInfo.PrintType, printInfo.No, csvData));
                resultData.OutputDataList.Add(new WebOutputData() { ReportFile = reportFile });
                if (printInfo.PrintType.HasValue)
                {
                    outputs[requestId].Add(new WebListOutputData() { PrintType = printInfo.PrintType.Value, ReportFile = reportFile });
                }
            }
            return resultData;
        }

        /// <summary>
        /// Copies the files of a customization into the request's folder for downloading.
        /// </summary>
        private WebUserReportResult Prepare(string requestId, WebUserReportInfo userReportInfo)
        {
            WebUserReportResult result = new WebUserReportResult();
            if (!customizations.TryGetValue(userReportInfo.ReportId, out var keys) || !keys.TryGetValue(userReportInfo.CustomizeKey ?? "", out var files))
            {
                result.ErrorDetails.Add(string.Format("Report Id {0} has no customization {1}.", userReportInfo.ReportId, userReportInfo.CustomizeKey));
                return result;
            }
            string customDir = Directory.CreateDirectory(Path.Combine(Folder(requestId), "custom")).FullName;
            foreach (var file in files)
            {
                File.WriteAllBytes(Path.Combine(customDir, file.Key), file.Value);
                result.FileList.Add(file.Key);
            }
            return result;
        }

        /// <summary>
        /// Reads the uploaded files of UploadTemplatePath by file name.
        /// </summary>
        private Dictionary<string, byte[]> Uploaded(string requestId, WebUserReportInfo userReportInfo)
        {
            return userReportInfo.UploadTemplatePath.Values.Select(Path.GetFileName).Distinct()
                .ToDictionary(name => name, name => File.ReadAllBytes(Path.Combine(Folder(requestId), name)));
        }

        private List<WebReportInfo> ReportInfoList(IEnumerable<string> reportIds, WebReportInfoCondition condition)
        {
            return reportIds.Select(id => new WebReportInfo()
            {
                ReportId = id,
                CustomizeKeys = condition.WithCustomizeKeys && customizations.TryGetValue(id, out var keys) ? keys.Keys.ToList() : new List<string>()
            }).ToList();
        }

        private string Folder(string requestId)
        {
            return Path.Combine(workRoot, requestId);
        }

        private static byte[] ReadBytes(HttpListenerRequest request)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private static T Read<T>(HttpListenerRequest request)
        {
            return JsonConverter.Deserialize<T>(Encoding.UTF8.GetString(ReadBytes(request)));
        }

        private static byte[] Json(object obj)
        {
            return Encoding.UTF8.GetBytes(JsonConverter.Serialize(obj));
        }
    }
}
