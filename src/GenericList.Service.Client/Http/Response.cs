/*
 * Wraps an HttpWebResponse from WebClient, exposing its numeric status and three ways to read the
 * body: as UTF-8 text, as an object deserialized from JSON, or copied into a file. Each reading
 * method disposes the response stream, so call only one of them per response. Dispose closes the
 * underlying response, so wrap the object in a using block.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using GenericList.Service.Common.Util;

namespace GenericList.Service.Client.Http
{
    public class Response : IDisposable
    {
        public static readonly int STATUS_OK = 200;
        public static readonly int STATUS_BAD_REQUEST = 400;
        public static readonly int STATUS_UNAUTHORIZED = 401;
        public static readonly int STATUS_FORBIDDEN = 403;
        public static readonly int STATUS_NOT_FOUND = 404;
        public static readonly int STATUS_REQUEST_TIMEOUT = 408;
        public static readonly int STATUS_INTERNAL_SERVER_ERROR = 500;

        private HttpWebResponse webResponse;
        private int status = STATUS_OK;
        public int Status { get { return this.status; } }

        public Response(HttpWebResponse webResponse)
        {
            this.webResponse = webResponse;
            // HttpStatusCode values equal the numeric HTTP codes, so NotFound casts to 404; error
            // replies reach here too because WebClient wraps the response carried by a
            // WebException.
            this.status = (int) webResponse.StatusCode;
        }

        public string GetEntityAsString()
        {
            using (StreamReader reader = new StreamReader(webResponse.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        public T GetEntityAsJsonObject<T>()
        {
            // Reads the whole body as UTF-8 text first, then deserializes it as JSON into T.
            return JsonConverter.Deserialize<T>(GetEntityAsString());
        }

        public void SaveEntityAsFile(string path)
        {
            using (Stream stream = webResponse.GetResponseStream())
            {
                // FileMode.Create overwrites any existing file at path.
                using(FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    int numRead = 0;
                    // 16 KB buffer; the loop stops when Read returns 0 at end of stream and writes
                    // only the numRead bytes filled on each pass.
                    byte[] buff = new byte[16384];
                    while((numRead = stream.Read(buff, 0, buff.Length)) > 0)
                    {
                        fs.Write(buff, 0, numRead);
                    }
                }
            }
        }

        public void Dispose()
        {
            webResponse.Close();
        }
    }
}
