/*
 * Holds one part of a multipart request body: an id written as the part's Content-ID, a content
 * type, and a payload whose runtime type and content type decide how WebClient.SetObjectAsBody
 * encodes it.
 */
namespace GenericList.Service.Client.Http
{
    public class Attachment
    {
        private string id;
        private string contentType;
        private object attachmentObj;

        public Attachment(string id, string contentType, object attObj)
        {
            this.id = id;
            this.contentType = contentType;
            this.attachmentObj = attObj;
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }

        public object AttachmentObj
        {
            get { return attachmentObj; }
            set { attachmentObj = value; }
        }
    }
}
