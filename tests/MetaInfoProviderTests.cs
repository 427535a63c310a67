/*
 * Tests MetaInfoProvider against zip templates that TemplateArchive writes into a folder under the
 * startup path. Here a template handle is the archive file name with its .zip extension. The
 * constructor writes the static setting before it builds the provider, so each test gets a
 * provider that sees this folder. Dispose removes the folder again.
 */
using System;
using System.IO;
using System.Windows.Forms;
using TISystems.TTC.DocEngine;
using Xunit;

namespace Jalmevo.TTC.DocEngine.Tests
{
    public class MetaInfoProviderTests : IDisposable
    {
        /// <summary>
        /// The leading slash matters, because the folder below is built by plain string
        /// concatenation, not Path.Combine.
        /// </summary>
        private const string Setting = "/TestForms";

        // Where the provider itself looks: the startup path and the setting, concatenated.
        private readonly string _folder = Application.StartupPath + Setting;

        private readonly MetaInfoProvider _provider;

        public MetaInfoProviderTests()
        {
            // Must come before the constructor, because the provider is built with whatever the
            // setting holds at that moment.
            DocEngineConfiguration.Settings.DefaultMetaInfoProviderFormsFolder = Setting;
            _provider = new MetaInfoProvider();
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder))
            {
                // Deletes recursively, so archives written by one test do not leak into the next.
                Directory.Delete(_folder, true);
            }
        }

        [Fact]
        public void ListsCatalogNamesAndGivesTrimmedText()
        {
            TemplateArchive.Write(Path.Combine(_folder, "demo.zip"), true,
                "form", "form.xml", "  <form a=\"1\"/>\n",
                "script", "script.json", "{ not checked");

            // The handles come back in catalog order.
            Assert.Equal(new[] { "form", "script" }, _provider.GetTemplateMetaInfoTypeHandles("demo.zip"));
            // Leading spaces and the trailing newline are trimmed from the text.
            Assert.Equal("<form a=\"1\"/>", _provider.GetDocumentMetaInfo("demo.zip", "form"));
            // Content that is not XML is returned as it is.
            Assert.Equal("{ not checked", _provider.GetDocumentMetaInfo("demo.zip", "script"));
            // An unknown catalog name gives an empty string rather than an exception.
            Assert.Equal(string.Empty, _provider.GetDocumentMetaInfo("demo.zip", "unknown"));
            // This provider cannot list all templates.
            Assert.Throws<NotSupportedException>(() => _provider.GetAllTemplateHandles());
        }

        [Fact]
        public void MissingOrBadTemplateThrowsTemplateException()
        {
            // Runs before any archive is written, so the template is simply absent.
            Assert.Throws<TemplateException>(() => _provider.GetDocumentMetaInfo("demo.zip", "form"));

            // These cover an archive with no catalog, an item that is listed but has no entry, and
            // an item whose XML is not closed.
            TemplateArchive.Write(Path.Combine(_folder, "nocatalog.zip"), false, "form", "form.xml", "<form/>");
            TemplateArchive.Write(Path.Combine(_folder, "absent.zip"), true, "form", "form.xml", null);
            TemplateArchive.Write(Path.Combine(_folder, "badxml.zip"), true, "form", "form.xml", "<form>");

            Assert.Throws<TemplateException>(() => _provider.GetDocumentMetaInfo("missing.zip", "form"));
            Assert.Throws<TemplateException>(() => _provider.GetDocumentMetaInfo("nocatalog.zip", "form"));
            Assert.Throws<TemplateException>(() => _provider.GetDocumentMetaInfo("absent.zip", "form"));
            // Even listing the handles fails when an item holds broken XML.
            Assert.Throws<TemplateException>(() => _provider.GetTemplateMetaInfoTypeHandles("badxml.zip"));
        }
    }
}
