/*
 * Runs each GenericListClient job against a StandInServer on a free loopback port. xUnit builds a
 * new instance of this class for each test, so every test gets its own server, client and temp
 * folder from the constructor, and Dispose tears them down. Helpers write input files into the
 * temp folder and build a WebInputData with two prints, which UploadAndGenerate sends through
 * UploadFiles and then GenerateReport under one request id. Every test first gets a request id,
 * because StandInServer keeps its work folder and generated-report list under that id.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using GenericList.Service.Client;
using GenericList.Service.Client.Exceptions;
using GenericList.Service.Common.Consts.Enums;
using GenericList.Service.Common.Model;
using GenericList.Service.Common.Model.Input;
using GenericList.Service.Common.Model.Output;
using GenericListServer;
using Xunit;

namespace GenericList.Service.Client.Tests
{
    /// <summary>
    /// Each GenericListClient job against the stand-in server, started anew for each test.
    /// </summary>
    public class ClientJobTests : IDisposable
    {
        private readonly StandInServer server;
        private readonly GenericListClient client = new GenericListClient();
        private readonly string dir = Directory.CreateTempSubdirectory("GenericListClientTests").FullName;

        public ClientJobTests()
        {
            // Port 0 lets the system pick a free loopback port. The probe is stopped at once so
            // that HttpListener can take the same port under the client's ServiceUrl.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The prefix must end with a slash, because HttpListener only accepts prefixes ending
            // in '/'. The server also strips this prefix's path from every request path before it
            // dispatches.
            client.ServiceUrl = "http://127.0.0.1:" + port + "/genericlist/";
            server = new StandInServer(client.ServiceUrl);
            server.Start();
            // ErrorsOfTheJobsReachTheCaller later points this at an empty folder and expects
            // GenerateReport to throw WebClientException.
            client.ConfigPath = Path.Combine(AppContext.BaseDirectory, "conf");
        }

        public void Dispose()
        {
            // Stop closes the listener, which ends the server's accept loop. The server's work
            // folders under the system temp folder stay behind unless a test called CleanUp.
            server.Stop();
            Directory.Delete(dir, true);
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// StandInServer names each report report_{No}_{PrintType}.txt from the print it receives.
        /// GeneratedReportsOfTwoGroupsAreDownloaded checks this against report_0_LORX.txt and
        /// report_1_EXCELX.txt, not against the numbers 7 and 9.
        /// </summary>
        private WebInputData InputData(string csvPath)
        {
            var inputData = new WebInputData();
            inputData.InputCsvFilePathDic["data"] = csvPath;
            inputData.AddPrintInfo(new WebPrintInfo() { No = 7, PrintType = WebPrintType.EXCELX });
            inputData.AddPrintInfo(new WebPrintInfo() { No = 9, PrintType = WebPrintType.LORX });
            return inputData;
        }

        private WebResultData UploadAndGenerate(string requestId)
        {
            // The CSV must be uploaded before generation. StandInServer looks the input up by file
            // name in the request's folder and returns a DataNotFoundException result when it is
            // missing.
            WebInputData inputData = InputData(WriteFile("data.csv", "id,name\n1,apple\n2,banana\n"));
            client.UploadFiles(requestId, inputData);
            return client.GenerateReport(requestId, inputData);
        }

        [Fact]
        public void GetRequestIdGivesANewIdEachCall()
        {
            // The server makes a new GUID on each call, so two calls must differ.
            Assert.NotEqual(client.GetRequestId(), client.GetRequestId());
        }

        [Fact]
        public void GeneratedReportsOfTwoGroupsAreDownloaded()
        {
            string requestId = client.GetRequestId();
            WebResultData result = UploadAndGenerate(requestId);

            // the list group comes first and the numbering goes on through the groups
            Assert.Equal(new[] { "report_0_LORX.txt", "report_1_EXCELX.txt" }, result.OutputDataList.Select(o => o.ReportFile));
            string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            // With no file name given, each report is expected in outDir under its own ReportFile
            // name.
            client.DownloadReports(requestId, outDir, null, result.OutputDataList);
            foreach (WebOutputData outputData in result.OutputDataList)
            {
                // Each report holds a header line followed by the uploaded CSV text, so the whole
                // input must appear in both files.
                Assert.Contains("1,apple\n2,banana\n", File.ReadAllText(Path.Combine(outDir, outputData.ReportFile)));
            }

            // saved under the caller's file name with the report's extension
            client.DownloadReports(requestId, outDir, "renamed", result.OutputDataList.Take(1).ToList());
            Assert.Contains("1,apple\n2,banana\n", File.ReadAllText(Path.Combine(outDir, "renamed.txt")));
        }

        [Fact]
        public void GetListOutputDataGivesTheReportOfThePrintType()
        {
            string requestId = client.GetRequestId();
            UploadAndGenerate(requestId);

            // Both prints carry a type, so both were recorded, and only the EXCELX one may come
            // back here.
            WebListOutputData outputData = client.GetListOutputData(requestId, WebPrintType.EXCELX);

            Assert.Equal(WebPrintType.EXCELX, outputData.PrintType);
            Assert.Equal("report_1_EXCELX.txt", outputData.ReportFile);
        }

        [Fact]
        public void CustomFilesAreUploadedListedDownloadedAndDeleted()
        {
            string requestId = client.GetRequestId();
            string template = WriteFile("layout.xml", "<layout>custom</layout>");
            var info = new WebUserReportInfo() { ReportId = "R1", CustomizeKey = "K1" };
            info.UploadTemplatePath[WebUserReportInfo.TEMPLATE] = template;

            client.UploadCustomFiles(requestId, info);
            // The customization is stored under report R1 and key K1, so K1 is the only key
            // listed.
            Assert.Equal(new[] { "K1" }, client.GetCustomizedReportKeyList(requestId, "R1"));

            string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            WebUserReportResult downloaded = client.DownloadCustomFiles(requestId, new WebUserReportInfo() { ReportId = "R1", CustomizeKey = "K1", OutputDir = outDir });
            // FileList is read as a path here, so it is expected to hold the single downloaded
            // file, which is compared byte for byte with the uploaded template.
            Assert.Equal(File.ReadAllBytes(template), File.ReadAllBytes(Assert.Single(downloaded.FileList)));

            client.DeleteCustomizedReport(requestId, null, "R1", "K1");
            // The server removes the key and then the report id once no keys are left. The list
            // therefore comes back empty rather than failing.
            Assert.Empty(client.GetCustomizedReportKeyList(requestId, "R1"));
        }

        [Fact]
        public void UserReportIsCreatedListedAndDeleted()
        {
            string requestId = client.GetRequestId();
            string template = WriteFile("user.xml", "<layout>user</layout>");
            var custom = new WebUserReportInfo() { ReportId = "R2", CustomizeKey = "K2" };
            custom.UploadTemplatePath[WebUserReportInfo.TEMPLATE] = template;
            client.UploadCustomFiles(requestId, custom);
            custom.ReportId = "U1";
            // The same template is registered under key K2 for R2 and then for U1. After
            // CreateReport, U1 is therefore both a customized report and a user report.
            client.UploadCustomFiles(requestId, custom);

            var info = new WebUserReportInfo() { ReportId = "U1" };
            info.UploadTemplatePath[WebUserReportInfo.TEMPLATE] = template;
            // The returned path of the downloaded config template becomes the CONFIG file that is
            // uploaded along with the layout.
            info.UploadTemplatePath[WebUserReportInfo.CONFIG] = client.DownloadReportCreateConfigTemplate(dir);
            client.CreateReport(requestId, info);

            // The server unites customized and user report ids, so U1 appears once. The ids are
            // sorted because dictionary order is not relied on.
            Assert.Equal(new[] { "R2", "U1" }, client.GetAllReportList(requestId).Select(r => r.ReportId).OrderBy(id => id));
            Assert.Equal("U1", Assert.Single(client.GetAllUserReportList(requestId)).ReportId);
            // Without WithCustomizeKeys the keys come back empty, even though U1 has K2.
            Assert.Empty(Assert.Single(client.GetUserReportList(requestId, "U1")).CustomizeKeys);
            Assert.Equal(new[] { "K2" }, Assert.Single(client.GetUserReportList(requestId, "U1", true)).CustomizeKeys);
            // R2 has only a customization, and GetUserReportList matches the key against user
            // report ids only.
            Assert.Empty(client.GetUserReportList(requestId, "R2"));

            client.DeleteUserReport(requestId, "U1");
            Assert.Empty(client.GetAllUserReportList(requestId));
        }

        [Fact]
        public void CleanUpRemovesTheRequestsReports()
        {
            string requestId = client.GetRequestId();
            WebResultData result = UploadAndGenerate(requestId);

            client.CleanUp(requestId);

            // the uploads and the clean-up were only checked for their status, and keep no connection open beyond the pooled one
            int port = new Uri(client.ServiceUrl).Port;
            // Connections are counted by remote port alone, so any established connection from
            // this machine to that port counts toward the limit of one.
            Assert.InRange(IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections().Count(c => c.RemoteEndPoint.Port == port && c.State == TcpState.Established), 0, 1);

            // CleanUp deleted the request's folder. The server answers the missing file with 404,
            // which is expected to surface as a WebServerException carrying that status.
            var ex = Assert.Throws<WebServerException>(() => client.DownloadReport(requestId, dir, result.OutputDataList[0].ReportFile));
            Assert.Equal(404, ex.StatusCode);
        }

        [Fact]
        public void ErrorsOfTheJobsReachTheCaller()
        {
            string requestId = client.GetRequestId();

            // an input that was never uploaded
            Assert.Throws<DataNotFoundException>(() => client.GenerateReport(requestId, InputData(WriteFile("never.csv", "x"))));

            // an unknown customization
            string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            // R9 has no customization, so the server fills ErrorDetails and copies nothing. An
            // empty outDir shows that no file was written.
            WebUserReportResult result = client.DownloadCustomFiles(requestId, new WebUserReportInfo() { ReportId = "R9", CustomizeKey = "none", OutputDir = outDir });
            Assert.NotEmpty(result.ErrorDetails);
            Assert.Empty(Directory.GetFiles(outDir));

            // no TypeConverter.xml
            client.ConfigPath = outDir;
            // This input is not uploaded either, so a request that reached the server would end in
            // DataNotFoundException. WebClientException is expected instead, because of the
            // missing configuration.
            Assert.Throws<WebClientException>(() => client.GenerateReport(requestId, InputData(WriteFile("data.csv", "x"))));
        }
    }
}
