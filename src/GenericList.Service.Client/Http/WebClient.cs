/*
 * Fluent HTTP client built on HttpWebRequest. Create stores a base address and credentials, Path
 * appends segments to that address, and one verb method then builds a request, writes an optional
 * body and passes it to ExecuteRequest, which assigns the authorization, content type and accept
 * headers and sends it. Path changes the instance's own Address, so later calls keep using the
 * combined address. HTTP error replies come back as a Response carrying their status; only a
 * failure that produces no reply throws WebServerException. A List<Attachment> body is written as
 * multipart, while any other body is written as JSON or as plain text depending on ContentType.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using System;
using System.Text;

using GenericList.Service.Common.Util;
using GenericList.Service.Client.Exceptions;

namespace GenericList.Service.Client.Http
{
    public class WebClient
    {
        public static readonly string CONTENT_TYPE_MULTIPART_FORM_DATA = "multipart/form-data";
        public static readonly string CONTENT_TYPE_APPLICATION_XML = "application/xml";
        public static readonly string CONTENT_TYPE_TEXT_XML = "text/xml";
        public static readonly string CONTENT_TYPE_APPLICATION_ATOM_XML = "application/atom+xml";
        public static readonly string CONTENT_TYPE_APPLICATION_XHTML_XML = "application/xhtml+xml";
        public static readonly string CONTENT_TYPE_APPLICATION_SVG_XML = "application/svg+xml";
        public static readonly string CONTENT_TYPE_APPLICATION_JSON = "application/json";
        public static readonly string CONTENT_TYPE_APPLICATION_FORM_URLENCODED = "application/x-www-form-urlencoded";
        public static readonly string CONTENT_TYPE_APPLICATION_OCTET_STREAM = "application/octet-stream";
        public static readonly string CONTENT_TYPE_TEXT_PLAIN = "text/plain";
        public static readonly string CONTENT_TYPE_TEXT_HTML = "text/html";
        public static readonly string CONTENT_TYPE_WILDCARD = "*/*";

        /// <summary>
        /// Private verb list; SetHttpMethod maps each value to its request method string.
        /// </summary>
        private enum HttpMethod
        {
            GET = 0,
            POST = 1,
            PUT = 2,
            DELETE = 3,
            OPTIONS = 4,
            HEAD = 5
        }

        public string Address { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }
        /// <summary>
        /// Besides being sent as a header, this decides whether a non-attachment body is serialized
        /// as JSON or written with ToString.
        /// </summary>
        public string ContentType { get; set; }
        public string AcceptType { get; set; }

        private WebClient(string baseAddress, string username, string password)
        {
            // Null inputs become empty strings, so Path and CreateBasicAuthString never see null;
            // with empty credentials an Authorization header is still sent, built from ":".
            Address = (baseAddress != null) ? baseAddress : "";
            Username = (username != null) ? username : "";
            Password = (password != null) ? password : "";
        }

        public static WebClient Create(string baseAddress)
        {
            return Create(baseAddress, "", "");
        }

        public static WebClient Create(string baseAddress, string username, string password)
        {
            return new WebClient(baseAddress, username, password);
        }

        public WebClient Path(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                Uri baseUri = new Uri(Address.EndsWith("/") ? Address : Address + "/");
                Uri combinedUri = new Uri(baseUri, path);
                // Path("a").Path("b") therefore yields base/a/b; an empty or null path leaves
                // Address unchanged.
                Address = combinedUri.ToString();
            }
            return this;
        }

        public Response Get()
        {
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(Address);
            SetHttpMethod(request, HttpMethod.GET);
            return ExecuteRequest(request);
        }

        public Response Post()
        {
            // Passing null skips SetObjectAsBody, so no body is written.
            return Post(null);
        }

        public Response Post(object obj)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address);
            SetHttpMethod(request, HttpMethod.POST);
            if (obj != null)
            {
                SetObjectAsBody(request, obj);
            }
            return ExecuteRequest(request);
        }

        public Response Put()
        {
            return Put(null);
        }

        public Response Put(object obj)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address);
            SetHttpMethod(request, HttpMethod.PUT);
            if (obj != null)
            {
                SetObjectAsBody(request, obj);
            }
            return ExecuteRequest(request);
        }

        public Response Delete()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address);
            SetHttpMethod(request, HttpMethod.DELETE);
            return ExecuteRequest(request);
        }

        public Response Options()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address);
            SetHttpMethod(request, HttpMethod.OPTIONS);
            return ExecuteRequest(request);
        }

        public Response Head()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Address);
            SetHttpMethod(request, HttpMethod.HEAD);
            return ExecuteRequest(request);
        }

        private void SetObjectAsBody(HttpWebRequest request, object obj)
        {
            // Only an object whose runtime type is exactly List<Attachment> takes the multipart
            // branch; other collections fall through to the single-body branch.
            if (obj is List<Attachment> attachments)
            {
                // The boundary is the current DateTime.Now tick count in hex after a run of
                // dashes, so it differs between calls.
                string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x", System.Globalization.NumberFormatInfo.InvariantInfo);
                request.ContentType = String.Format("{0}; boundary={1}", CONTENT_TYPE_MULTIPART_FORM_DATA, boundary);
                // The header carries the bare boundary, while each delimiter line in the body adds
                // the "--" prefix that multipart framing requires.
                boundary = "--" + boundary;
                using (var stream = request.GetRequestStream())
                {
                    foreach(Attachment attachment in attachments)
                    {
                        // Each part is written as its delimiter line, Content-Type,
                        // Content-Transfer-Encoding and Content-ID headers, a blank line (the
                        // doubled {1}), then the payload and a newline. Line endings follow
                        // Environment.NewLine, so they depend on the platform.
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(boundary + System.Environment.NewLine);
                        stream.Write(bytes, 0, bytes.Length);

                        bytes = System.Text.Encoding.ASCII.GetBytes(string.Format("Content-Type: {0}{1}", attachment.ContentType, System.Environment.NewLine));
                        stream.Write(bytes, 0, bytes.Length);

                        bytes = System.Text.Encoding.ASCII.GetBytes(string.Format("Content-Transfer-Encoding: {0}{1}", "binary", System.Environment.NewLine));
                        stream.Write(bytes, 0, bytes.Length);

                        bytes = System.Text.Encoding.ASCII.GetBytes(string.Format("Content-ID: <{0}>{1}{1}", attachment.Id, System.Environment.NewLine));
                        stream.Write(bytes, 0, bytes.Length);

                        // Strings are tested first, so a string whose type is application/json is
                        // sent as is rather than serialized again into a quoted JSON string.
                        if (attachment.AttachmentObj is string) // Text
                        {
                            bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}{1}", attachment.AttachmentObj.ToString(), System.Environment.NewLine));
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        else if (string.Equals(attachment.ContentType, CONTENT_TYPE_APPLICATION_JSON, StringComparison.OrdinalIgnoreCase))
                        {
                            bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}{1}", JsonConverter.Serialize(attachment.AttachmentObj), System.Environment.NewLine));
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        else if (string.Equals(attachment.ContentType, CONTENT_TYPE_APPLICATION_OCTET_STREAM, StringComparison.OrdinalIgnoreCase))
                        {
                            // An octet-stream payload must be a FileStream, otherwise the cast
                            // throws InvalidCastException; the using disposes the caller's stream
                            // once it has been copied.
                            using (FileStream f = (FileStream) attachment.AttachmentObj)
                            {
                                byte[] buff = new byte[16384];
                                int numRead = 0; 
                                while((numRead = f.Read(buff, 0, buff.Length)) > 0)
                                {
                                    stream.Write(buff, 0, numRead);
                                }
                                bytes = System.Text.Encoding.ASCII.GetBytes(System.Environment.NewLine);
                                stream.Write(bytes, 0, bytes.Length);
                            }
                        }
                        else
                        {
                            // Any other payload is written with ToString as UTF-8, so a null
                            // payload throws NullReferenceException here.
                            bytes = System.Text.Encoding.UTF8.GetBytes(string.Format("{0}{1}", attachment.AttachmentObj.ToString(), System.Environment.NewLine));
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }

                    // The closing delimiter is "--" + boundary + "--", written with no trailing
                    // newline.
                    byte[] closingBytes = System.Text.Encoding.ASCII.GetBytes(boundary + "--");
                    stream.Write(closingBytes, 0, closingBytes.Length);
                }
            }
            else
            {
                using (var stream = request.GetRequestStream())
                {
                    // Compares this client's ContentType property, not a value on the request;
                    // while it is unset the comparison is false and the ToString branch is used,
                    // so a string body is sent unchanged.
                    if (string.Equals(ContentType, CONTENT_TYPE_APPLICATION_JSON, StringComparison.OrdinalIgnoreCase))
                    {
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(JsonConverter.Serialize(obj));
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(obj.ToString());
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
        }

        private void SetHttpMethod(HttpWebRequest request, HttpMethod method)
        {
            switch(method)
            {
                case HttpMethod.GET:
                    request.Method = "GET";
                    break;
                case HttpMethod.POST:
                    request.Method = "POST";
                    break;
                case HttpMethod.PUT:
                    request.Method = "PUT";
                    break;
                case HttpMethod.DELETE:
                    request.Method = "DELETE";
                    break;
                case HttpMethod.HEAD:
                    request.Method = "HEAD";
                    break;
                case HttpMethod.OPTIONS:
                    request.Method = "OPTIONS";
                    break;
                default:
                    // Only reached by a value outside the enum's six members.
                    throw new InvalidOperationException("Invalid HTTP Method");
            }
        }

        private Response ExecuteRequest(HttpWebRequest request)
        {
            // Set on every request, including ones whose credentials are empty.
            request.Headers[HttpRequestHeader.Authorization] = CreateBasicAuthString(Username, Password);
            if (!string.IsNullOrEmpty(ContentType))
            {
                request.ContentType = ContentType;
            }
            if (!string.IsNullOrEmpty(AcceptType))
            {
                request.Accept = AcceptType;
            }
            try
            {
                // HttpWebRequest throws WebException for 4xx and 5xx replies, so those statuses
                // arrive through the catch block.
                HttpWebResponse response = (HttpWebResponse) request.GetResponse();
                return new Response(response);
            }
            catch (WebException ex)
            {
                if (ex.Response != null)
                {
                    // The server's error reply is wrapped like a success; for example a 404 comes
                    // back as a Response with Status 404, and the caller must check it.
                    return new Response((HttpWebResponse)ex.Response);
                }
                else
                {
                    // With no reply at all, such as after a connection failure, the caller gets
                    // WebServerException with the default 500 status and the WebException as its
                    // inner exception.
                    throw new WebServerException("No response received from server", ex);
                }
            }
        }

        private string CreateBasicAuthString(string username, string password)
        {
            string credentials = String.Format("{0}:{1}", username, password);
            // Encodes "username:password" in UTF-8 and then in Base64; user "a" with password "b"
            // gives "Basic YTpi".
            return String.Format("{0} {1}", "Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(credentials)));
        }
    }
}
