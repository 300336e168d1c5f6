/*
 * Runs one report request against the Web API client and exits with 0 on success or 1 on failure.
 * It gets a request id, uploads the CSV named by the first argument, and asks for a LORX print and
 * an EXCELX print. It then generates, downloads the results into the directory named by the second
 * argument and prints each report's full path. The same request id ties every client call
 * together. Exceptions other than the three caught types propagate out of Main.
 */
using System;
using System.IO;
using GenericList.Service.Client;
using GenericList.Service.Client.Exceptions;
using GenericList.Service.Common.Consts.Enums;
using GenericList.Service.Common.Model;
using GenericList.Service.Common.Model.Input;
using GenericList.Service.Common.Model.Output;

namespace GenericListExample
{
    /// <summary>
    /// Generates a list and an Excel report from a CSV file and downloads them.
    /// The Web API and the configuration folder are set in App.config.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            // Both arguments are required, so a single argument prints the usage line and returns
            // 1.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: GenericListExample <input CSV file> <output directory>");
                return 1;
            }

            try
            {
                GenericListClient client = new GenericListClient();
                string requestId = client.GetRequestId();

                WebInputData inputData = new WebInputData();
                // The CSV is registered under the key "input".
                inputData.InputCsvFilePathDic["input"] = args[0];
                inputData.AddPrintInfo(new WebPrintInfo() { No = 0, PrintType = WebPrintType.LORX });
                inputData.AddPrintInfo(new WebPrintInfo() { No = 1, PrintType = WebPrintType.EXCELX });

                client.UploadFiles(requestId, inputData);
                WebResultData resultData = client.GenerateReport(requestId, inputData);

                // CreateDirectory does nothing when the directory already exists, so rerunning
                // into the same folder works.
                Directory.CreateDirectory(args[1]);
                client.DownloadReports(requestId, args[1], null, resultData.OutputDataList);
                foreach (WebOutputData outputData in resultData.OutputDataList)
                {
                    Console.WriteLine(Path.GetFullPath(Path.Combine(args[1], outputData.ReportFile)));
                }

                // CleanUp is reached only when every earlier call succeeded, because a caught
                // exception returns before it.
                client.CleanUp(requestId);
                return 0;
            }
            catch (Exception ex) when (ex is WebClientException || ex is WebServerException || ex is BaseWebListException)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
