/*
 * Parses a template archive held in memory into a map from meta-information name to text content.
 * Create runs Load, which unpacks every zip entry into a string dictionary and deserializes the
 * MetaInfoCatalog.xml entry. For each catalog record, Load checks that the listed file exists,
 * validates its trimmed text according to the file extension and stores it under the record's
 * name. All content is read eagerly, so a broken archive fails inside Create with
 * TemplateException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Ionic.Zip;
using TISystems.TTC.DocEngine;
using Jalmevo.TTC.DocEngine.Model;

namespace Jalmevo.TTC.DocEngine
{
    public class TemplateImage
    {
        #region Private members

        private const string CatalogFileName = "MetaInfoCatalog.xml";

        /// <summary>
        /// Maps lower-case extensions, dot included, to validators. Any extension not listed falls
        /// back to ValidateXml in GetContentValidator.
        /// </summary>
        private static readonly Dictionary<string, Action<string>> TemplateItemContentValidators = 
            new Dictionary<string, Action<string>>
            {
                { ".json", ValidateJson }
            };

        #endregion

        /// <summary>
        /// Filled only by Load. Keys are catalog MetaInfoName values and values are trimmed file
        /// contents.
        /// </summary>
        public Dictionary<string, string> ContentList { get; set; }

        #region Public part

        public static TemplateImage Create(byte[] image)
        {
            var templateImage = new TemplateImage();

            templateImage.Load(image);

            return templateImage;
        }

        /// <summary>
        /// Private so that instances come only from Create, which loads ContentList before
        /// returning.
        /// </summary>
        private TemplateImage()
        { }

        #endregion

        #region Private methods

        private static void ValidateXml(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            string trimmed = data.TrimStart();

            // Only text starting with '<' after leading whitespace is parsed, so plain text
            // passes. For example, "abc" is accepted, while "<a>" without a closing tag fails.
            if (!string.IsNullOrEmpty(trimmed) && trimmed[0] == '<')
            {
                try
                {
                    XElement.Parse(data);
                }
                catch (XmlException e)
                {
                    throw new TemplateException("Элемент шаблона не является валидным xml", e);
                }
            }
        }

        /// <summary>
        /// Accepts any content, so .json items are stored without checks.
        /// </summary>
        private static void ValidateJson(string data)
        {
        }

        private static Action<string> GetContentValidator(string fileName)
        {
            // The null guard and ToLowerInvariant map "Form.JSON" to ".json" and a null name to
            // the empty extension, which then falls back to ValidateXml.
            var extension = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
            Action<string> validator;
            if (!TemplateItemContentValidators.TryGetValue(extension, out validator))
            {
                return ValidateXml;
            }
            return validator;
        }

        private void Load(byte[] image)
        {
            var content = ExtractArchiveToDictionary(image);

            // В образе должен быть каталог
            if (!content.ContainsKey(CatalogFileName))
            {
                throw new TemplateException("Архив не содержит файл " + CatalogFileName);
            }

            MetaInfoCatalog templateCatalog;

            // Десериализуем каталог
            try
            {
                templateCatalog = DeserializeMetaInfoCatalog(content[CatalogFileName]);
            }
            catch (Exception ex)
            {
                throw new TemplateException("Ошибка при десериализации файла каталога", ex);
            }

            ContentList = new Dictionary<string, string>();

            // Проверка наличия файлов, описанных в каталоге в образе шаблона
            foreach (var metaInfo in templateCatalog.MetaInfo)
            {
                // The catalog's FileName must match an entry name exactly, case included, because
                // the dictionary uses default string equality.
                if (!content.ContainsKey(metaInfo.FileName))
                {
                    throw new TemplateException("Архив не содержит файл " + metaInfo.FileName);
                }

                // Content is trimmed before validation and storage, so stored content never
                // carries leading or trailing whitespace.
                var fileContent = content[metaInfo.FileName].Trim();
                var validator = GetContentValidator(metaInfo.FileName);
                try
                {
                    validator(fileContent);
                }
                catch (TemplateException ex)
                {
                    // Validator errors are wrapped again to put the offending file name in the
                    // message.
                    throw new TemplateException("Архив содержит невалидный файл " + metaInfo.FileName + ": " + ex.Message, ex);
                }

                // Add throws ArgumentException if two catalog records share a MetaInfoName.
                ContentList.Add(metaInfo.MetaInfoName, fileContent);
            }
        }

        private Dictionary<string, string> ExtractArchiveToDictionary(byte[] image)
        {
            var content = new Dictionary<string, string>();

            using (var stream = new MemoryStream(image))
            {
                // Entry names are decoded with code page 866, while entry contents are read as
                // UTF-8 below.
                using (var zip = ZipFile.Read(stream, new ReadOptions { Encoding = Encoding.GetEncoding(866) }))
                {
                    foreach (var entry in zip)
                    {
                        using (var itemStream = new MemoryStream())
                        {
                            entry.Extract(itemStream);

                            // Extract leaves the position at the end of the stream; without
                            // rewinding, the reader would return an empty string.
                            itemStream.Position = 0;

                            using (var reader = new StreamReader(itemStream, Encoding.UTF8))
                            {
                                var itemContent = reader.ReadToEnd();

                                // Add throws ArgumentException if two entries share a name.
                                content.Add(entry.FileName, itemContent);
                            }
                        }
                    }
                }
            }

            return content;
        }

        private static MetaInfoCatalog DeserializeMetaInfoCatalog(string catalogAsXml)
        {
            var serializer = new XmlSerializer(typeof(MetaInfoCatalog));

            using (TextReader reader = new StringReader(catalogAsXml))
            {
                return serializer.Deserialize(reader) as MetaInfoCatalog;
            }
        }

        #endregion
    }
}
