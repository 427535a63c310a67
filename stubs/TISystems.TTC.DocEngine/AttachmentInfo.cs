// Stand-in for the document engine's contract: what an attachment provider tells of an attachment.
namespace TISystems.TTC.DocEngine
{
    public class AttachmentInfo
    {
        public string AttachmentIdentifier { get; set; }

        public string FileName { get; set; }

        public string Size { get; set; }

        public long Volume { get; set; }
    }
}
