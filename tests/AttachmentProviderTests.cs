/*
 * Two xUnit facts. The first walks InMemoryAttachmentProvider through save, read, overwrite by
 * identifier and delete. The second checks the fixed empty answers of the default attachment,
 * certificate, dictionary, NSI and requisite providers.
 */
using System;
using TISystems.TTC.DocEngine;
using Xunit;

namespace Jalmevo.TTC.DocEngine.Tests
{
    public class AttachmentProviderTests
    {
        [Fact]
        public void InMemoryProviderSavesReadsOverwritesAndDeletes()
        {
            var provider = new InMemoryAttachmentProvider();

            var saved = provider.SaveAttachment("a.txt", new byte[] { 1, 2, 3 }, null);

            // A new identifier is expected to be 32 lowercase hex characters.
            Assert.Matches("^[0-9a-f]{32}$", saved.AttachmentIdentifier);
            // Size holds the byte count as text, and Volume holds it as a number: three bytes give
            // "3" and 3.
            Assert.Equal("3", saved.Size);
            Assert.Equal(3, saved.Volume);
            Assert.Equal("a.txt", provider.GetAttachmentInfo(saved.AttachmentIdentifier).FileName);

            // Passing an existing identifier replaces both the body and the file name under that
            // same identifier.
            provider.SaveAttachment("b.txt", new byte[] { 4 }, saved.AttachmentIdentifier);
            Assert.Equal(new byte[] { 4 }, provider.GetAttachmentBody(saved.AttachmentIdentifier));
            Assert.Equal("b.txt", provider.GetAttachmentInfo(saved.AttachmentIdentifier).FileName);

            provider.DeleteAttachment(saved.AttachmentIdentifier);
            // Deleting an identifier that was never saved must not throw.
            provider.DeleteAttachment("unknown");
            // After a delete, both the info and the body lookups give null rather than throwing.
            Assert.Null(provider.GetAttachmentInfo(saved.AttachmentIdentifier));
            Assert.Null(provider.GetAttachmentBody(saved.AttachmentIdentifier));
        }

        [Fact]
        public void DefaultProvidersSupplyNothing()
        {
            string message;
            var attachments = new AttachmentProvider();
            // The default attachment provider stores nothing and returns no info.
            Assert.Null(attachments.SaveAttachment("a.txt", new byte[] { 1 }, null));
            // The default check accepts any attachment.
            Assert.True(attachments.CheckAttachment("a.txt", new byte[] { 1 }, out message));
            Assert.False(attachments.ReloadDocumentAfterChanged);

            var certificates = new CertificateProvider();
            Assert.Equal(string.Empty, certificates.GetCurrentCertificateOwner());
            Assert.False(certificates.TryGetCurrentCertificateField("CN", out message));
            // Signature parsing is refused with an exception, unlike the other certificate
            // members, which return empty or false.
            Assert.Throws<NotSupportedException>(() => certificates.GetSignInfo("AA=="));

            Assert.Empty(new DictionaryDataProvider().GetData("key"));

            var nsi = new NsiProvider();
            // The NSI lookup gives an empty table, not null.
            Assert.Equal(0, nsi.GetNsiData("okato").Rows.Count);
            // Even a string of eight commas is not recognised as the nine-commas address format.
            Assert.False(nsi.IsAddressInNineCommasFormat(",,,,,,,,"));
            // The docflow status is -1 for any document identifier.
            Assert.Equal(-1, nsi.GetDocflowStatus(Guid.NewGuid()));

            var requisites = new RequisiteProvider();
            Assert.Equal(string.Empty, requisites.GetRequisite("a/b", new XmlRepresentation()));
            Assert.False(requisites.HasPath("a/b", new XmlRepresentation()));
        }
    }
}
