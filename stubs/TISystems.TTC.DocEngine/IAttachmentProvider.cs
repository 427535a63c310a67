// Stand-in for the document engine's contract: the engine calls attachment providers through it.
namespace TISystems.TTC.DocEngine
{
    public interface IAttachmentProvider
    {
        AttachmentInfo GetAttachmentInfo(string attachmentIdentifier);

        byte[] GetAttachmentBody(string attachmentIdentifier);

        AttachmentInfo SaveAttachment(string attachmentName, byte[] attachmentBody, string attachementId);

        void DeleteAttachment(string attachmentIdentifier);

        bool CheckAttachment(string attachmentName, byte[] attachmentBody, out string errorMessage);

        bool ReloadDocumentAfterChanged { get; }
    }
}
