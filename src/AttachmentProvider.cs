/*
 * Implements the attachment contract without storing anything. Info, body and save results are
 * always null, deletion does nothing, every attachment passes the check with no message, and no
 * document reload is requested.
 */
using TISystems.TTC.DocEngine;

namespace Jalmevo.TTC.DocEngine
{
    public class AttachmentProvider : IAttachmentProvider
    {
        public AttachmentInfo GetAttachmentInfo(string attachmentIdentifier)
        {
            return null;
        }

        public byte[] GetAttachmentBody(string attachmentIdentifier)
        {
            return null;
        }

        /// <summary>
        /// Name, body and identifier are all ignored, so a later lookup by the passed identifier
        /// still returns null.
        /// </summary>
        public AttachmentInfo SaveAttachment(string attachmentName, byte[] attachmentBody, string attachementId)
        {
            return null;
        }

        public void DeleteAttachment(string attachmentIdentifier)
        {
        }

        public bool CheckAttachment(string attachmentName, byte[] attachmentBody, out string errorMessage)
        {
            errorMessage = null;
            return true;
        }

        public bool ReloadDocumentAfterChanged { get { return false; } }
    }
}
