/*
 * Tests ZipFilesMetaInfoStreamProvider, where a template handle is the archive name without
 * ".zip", and TemplateImageView, which reads items from an already open archive stream. Each fact
 * writes its archives and then sets the static folder setting before it constructs the provider. A
 * relative setting and an absolute one are both covered. Because the setting is static and the
 * folder is shared, TemplateArchive's assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Text;
using TISystems.TTC.DocEngine;
using Xunit;

namespace Jalmevo.TTC.DocEngine.Tests
{
    public class ZipFilesMetaInfoStreamProviderTests : IDisposable
    {
        /// <summary>
        /// Under the base directory, so the relative setting "StreamForms" below resolves to this
        /// same folder.
        /// </summary>
        private readonly string _folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamForms");

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        private static string ReadAll(Stream stream)
        {
            // Disposing the reader also disposes the stream it was given.
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void ListsHandlesItemsTextAndStreams()
        {
            TemplateArchive.Write(Path.Combine(_folder, "demo.zip"), true,
                "form", "form.xml", "<form/>",
                "code", "code.dll", "MZ");
            // This archive's name holds an extra dot, and the listing below expects it to be left
            // out: only "demo" is listed.
            TemplateArchive.Write(Path.Combine(_folder, "demo.old.zip"), true, "form", "form.xml", "<form/>");

            // A relative setting is resolved against the program's base folder.
            DocEngineConfiguration.Settings.DefaultMetaInfoProviderFormsFolder = "StreamForms";
            var provider = new ZipFilesMetaInfoStreamProvider();

            Assert.Equal(new[] { "demo" }, provider.GetAllTemplateHandles());
            // The handles come back in catalog order, whatever the file type.
            Assert.Equal(new[] { "form", "code" }, provider.GetTemplateMetaInfoTypeHandles("demo"));
            Assert.Equal("<form/>", provider.GetDocumentMetaInfo("demo", "form"));
            // The .dll item is served as raw bytes through the stream call.
            Assert.Equal("MZ", ReadAll(provider.GetDocumentMetaInfoStream("demo", "code")));
            // Text is refused for the .dll item with NotSupportedException, not TemplateException.
            Assert.Throws<NotSupportedException>(() => provider.GetDocumentMetaInfo("demo", "code"));
        }

        [Fact]
        public void MissingOrBadTemplateThrowsTemplateException()
        {
            TemplateArchive.Write(Path.Combine(_folder, "nocatalog.zip"), false, "form", "form.xml", "<form/>");
            TemplateArchive.Write(Path.Combine(_folder, "items.zip"), true,
                "bad", "bad.xml", "<form>",
                "text", "text.xml", "plain text",
                "data", "data.json", "{ not checked");

            // An absolute setting is used as it is.
            DocEngineConfiguration.Settings.DefaultMetaInfoProviderFormsFolder = _folder;
            var provider = new ZipFilesMetaInfoStreamProvider();

            Assert.Throws<TemplateException>(() => provider.GetDocumentMetaInfo("missing", "form"));
            // Naming the archive with its .zip extension is not accepted as a handle.
            Assert.Throws<TemplateException>(() => provider.GetDocumentMetaInfo("items.zip", "bad"));
            Assert.Throws<TemplateException>(() => provider.GetDocumentMetaInfo("nocatalog", "form"));
            Assert.Throws<TemplateException>(() => provider.GetDocumentMetaInfo("items", "bad"));
            // An .xml item whose content is plain text fails like broken XML.
            Assert.Throws<TemplateException>(() => provider.GetDocumentMetaInfo("items", "text"));
            // A .json item is returned as text without being checked.
            Assert.Equal("{ not checked", provider.GetDocumentMetaInfo("items", "data"));
        }

        [Fact]
        public void TemplateImageViewServesAnItemMoreThanOnce()
        {
            var path = Path.Combine(_folder, "demo.zip");
            TemplateArchive.Write(path, true, "form", "form.xml", "<form/>");

            // The view reads from a file stream that the test opens. Both are disposed by the
            // nested using blocks.
            using (var file = File.OpenRead(path))
            using (var view = new TemplateImageView(file))
            {
                Assert.Equal("<form/>", view.GetStringItem("form"));
                // Reading an item twice gives the same text, so a read does not use the item up.
                Assert.Equal("<form/>", view.GetStringItem("form"));
                // The same item can still be read as a stream after the text reads.
                Assert.Equal("<form/>", ReadAll(view.GetStreamItem("form")));
            }
        }
    }
}
