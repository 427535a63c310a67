/*
 * Keeps attachments in a concurrent dictionary owned by the instance, keyed by identifier, with
 * each body stored beside its metadata. SaveAttachment fills the store, the two Get methods read
 * from it and DeleteAttachment removes entries. Nothing outlives the instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using TISystems.TTC.DocEngine;

namespace Jalmevo.TTC.DocEngine
{
    public class InMemoryAttachmentProvider : IAttachmentProvider
    {
        /// <summary>
        /// Adds the raw bytes to the engine's AttachmentInfo, so one stored object serves both
        /// GetAttachmentInfo and GetAttachmentBody.
        /// </summary>
        private class ExtendedAttachmentInfo : AttachmentInfo
        {
            public byte[] Image { get; set; }
        }

        private readonly IDictionary<string, ExtendedAttachmentInfo> _attachmentInfos =
            new ConcurrentDictionary<string, ExtendedAttachmentInfo>();

        public AttachmentInfo GetAttachmentInfo(string attachmentIdentifier)
        {
            ExtendedAttachmentInfo result;
            // TryGetValue leaves result null when the key is absent, so an unknown identifier
            // yields null instead of an exception.
            _attachmentInfos.TryGetValue(attachmentIdentifier, out result);
            return result;
        }

        public byte[] GetAttachmentBody(string attachmentIdentifier)
        {
            ExtendedAttachmentInfo result;
            _attachmentInfos.TryGetValue(attachmentIdentifier, out result);

            if (result == null)
            {
                return null;
            }

            return result.Image;
        }

        public AttachmentInfo SaveAttachment(string attachmentName, byte[] attachmentBody, string attachementId)
        {
            if (string.IsNullOrEmpty(attachementId))
            {
                // A null or empty identifier is replaced by a new GUID in "N" format: 32 hex
                // digits without hyphens.
                attachementId = Guid.NewGuid().ToString("N");
            }
            // attachmentBody must not be null, because its Length sets both fields. A 1024-byte
            // body gives Size "1024" and Volume 1024.
            var attachmentInfo = new ExtendedAttachmentInfo
            {
                AttachmentIdentifier = attachementId,
                FileName = attachmentName,
                Image = attachmentBody,
                Size = attachmentBody.Length.ToString(),
                Volume = attachmentBody.Length
            };

            // The indexer overwrites any attachment already stored under the same identifier
            // instead of failing.
            _attachmentInfos[attachementId] = attachmentInfo;
            return attachmentInfo;
        }

        public bool CheckAttachment(string attachmentName, byte[] attachmentBody, out string errorMessage)
        {
            errorMessage = null;
            return true;
        }

        public void DeleteAttachment(string attachmentIdentifier)
        {
            // Unknown identifiers are skipped, so deleting the same identifier twice has no effect
            // the second time.
            if (_attachmentInfos.ContainsKey(attachmentIdentifier))
            {
                _attachmentInfos.Remove(attachmentIdentifier);
            }
        }

        public bool ReloadDocumentAfterChanged { get { return false; } }
    }
}
