/*
 * Serves template meta-information as text or as streams, from "<handle>.zip" archives in a
 * configured forms folder. Each call resolves the handle to its file, opens it through
 * TemplateImageView and reads one item, so nothing is cached between calls. Handles are plain file
 * names without an extension, and both listing and lookup exclude names that contain a dot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TISystems.TTC.DocEngine;

namespace Jalmevo.TTC.DocEngine
{
    public sealed class ZipFilesMetaInfoStreamProvider : IMetaInfoStreamProvider, IMetaInfoProvider
    {
        private string TemplateFolder
        {
            get
            {
                // A relative setting is resolved against the application base directory; a rooted
                // setting is used as it is.
                if (!Path.IsPathRooted(_formsFolder))
                {
                    return Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, _formsFolder);
                }
                return _formsFolder;
            }
        }

        private readonly string _formsFolder = DocEngineConfiguration.Settings.DefaultMetaInfoProviderFormsFolder;

        public IList<string> GetAllTemplateHandles()
        {
            // No folder check is made here, so a missing folder surfaces as
            // DirectoryNotFoundException from EnumerateFiles. For example, "form.zip" is listed as
            // "form", while "form.v2.zip" is skipped because "form.v2" contains a dot.
            return Directory.EnumerateFiles(TemplateFolder, "*.zip")
                .Select(Path.GetFileNameWithoutExtension)
                .Where(e => !e.Contains("."))
                .ToList();
        }

        private TemplateImageView GetTemplateView(string templateHandle)
        {
            if (!Directory.Exists(TemplateFolder))
            {
                throw new TemplateException(string.Format("Отсутствует каталог с формами '{0}'", TemplateFolder));
            }

            // Rejecting separators and dots limits lookups to files directly in TemplateFolder and
            // to names that listing can return. For example, "..\x" and "a/b" are refused.
            if (templateHandle.Contains(Path.DirectorySeparatorChar) || templateHandle.Contains(Path.AltDirectorySeparatorChar)
                || templateHandle.Contains("."))
            {
                throw new TemplateException(string.Format("Не найден файл шаблона: {0}", templateHandle));
            }

            var templateFile = new FileInfo(Path.Combine(TemplateFolder, templateHandle) + ".zip");
            if (!templateFile.Exists)
            {
                throw new TemplateException(string.Format("Не найден файл шаблона: {0}", templateHandle));
            }
            // The file stream can close right after construction because TemplateImageView copies
            // the archive into memory.
            using (FileStream stream = templateFile.OpenRead())
            {
                return new TemplateImageView(stream);
            }
        }

        public string GetDocumentMetaInfo(string templateHandle, string metaInfoTypeHandle)
        {
            var templateView = GetTemplateView(templateHandle);
            return templateView.GetStringItem(metaInfoTypeHandle);
        }

        public IList<string> GetTemplateMetaInfoTypeHandles(string templateHandle)
        {
            var templateView = GetTemplateView(templateHandle);
            return templateView.AvailableItems;
        }


        public Stream GetDocumentMetaInfoStream(string templateHandle, string metaInfoTypeHandle)
        {
            var templateView = GetTemplateView(templateHandle);

            return templateView.GetStreamItem(metaInfoTypeHandle);
        }
    }
}
