/*
 * Loads template archives from a folder under the application's startup path and reads their
 * meta-information through TemplateImage. Each public lookup resolves the handle to a file, reads
 * the whole file and parses the archive again, so nothing is cached between calls. GetTemplateFile
 * and TemplateFolder are virtual, which lets a subclass change where the template bytes come from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TISystems.TTC.DocEngine;

namespace Jalmevo.TTC.DocEngine
{
    public class MetaInfoProvider : IMetaInfoProvider
    {
        /// <summary>
        /// Read once from DocEngineConfiguration when the instance is created; later configuration
        /// changes do not reach this instance.
        /// </summary>
        private readonly string _formsFolder = DocEngineConfiguration.Settings.DefaultMetaInfoProviderFormsFolder;

        /// <summary>
        /// This is plain concatenation with no separator inserted. The configured folder must
        /// therefore begin with a separator to name a subfolder of the startup path.
        /// </summary>
        public virtual string TemplateFolder { get { return Application.StartupPath + _formsFolder; } }

        protected virtual byte[] GetTemplateFile(string templateHandle)
        {

            return File.ReadAllBytes(GetTemplateFilePath(templateHandle));
        }

        public string GetDocumentMetaInfo(string templateHandle, string metaInfoTypeHandle)
        {
            // A meta-information type missing from the catalog yields an empty string. A missing
            // folder, a missing file or a broken archive raises TemplateException instead.
            var templateFile = GetTemplateFile(templateHandle);
            return GetTemplateMetaInfo(templateFile, metaInfoTypeHandle);
        }

        public IList<string> GetAllTemplateHandles()
        {
            // Always throws NotSupportedException, because this provider cannot list its
            // templates.
            throw new NotSupportedException();
        }

        public IList<string> GetTemplateMetaInfoTypeHandles(string templateHandle)
        {
            var templateFile = GetTemplateFile(templateHandle);
            return GetTemplateMetaInfoTypes(templateFile);
        }

        /// <summary>
        /// Picks the first file in the folder whose name is the handle, ignoring case.
        /// </summary>
        private string GetTemplateFilePath(string templateHandle)
        {
            if (!Directory.Exists(TemplateFolder))
                throw new TemplateException(string.Format("Отсутствует каталог с формами '{0}'", TemplateFolder));

            var filePaths = Directory.GetFiles(TemplateFolder);

            // The suffix match is anchored at the separator: handle "a.zip" does not match "xa.zip".
            var filePath = Array.Find(filePaths, (file => file.EndsWith(Path.DirectorySeparatorChar + templateHandle, true,
                                                                      System.Globalization.CultureInfo.CurrentCulture)));
            // Array.Find returns null when no file matches, and the empty check turns that into a
            // TemplateException naming the handle.
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                throw new TemplateException(string.Format("Не найден файл шаблона: {0}", templateHandle));

            return filePath;
        }

        #region private static TemplateImage
        //Possible exceptions: TemplateException
        private static string GetTemplateMetaInfo(byte[] image, string metaInfoTypeHandle)
        {
            TemplateImage templateImage = TemplateImage.Create(image);
            string metaInfo;

            if (!templateImage.ContentList.TryGetValue(metaInfoTypeHandle, out metaInfo))
                return string.Empty;

            return metaInfo;
        }

        private static IList<string> GetTemplateMetaInfoTypes(byte[] image)
        {
            TemplateImage templateImage = TemplateImage.Create(image);
            return new List<string>(templateImage.ContentList.Keys);
        }
        #endregion
    }
}
