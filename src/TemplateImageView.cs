/*
 * Gives read access to a template archive copied into memory and opens entries only when asked.
 * The Items property parses MetaInfoCatalog.xml on first use and maps each catalog name to a
 * TemplateItem holding its zip entry and a reader chosen by file extension. An item's bytes are
 * extracted on its first read and cached. GetStringItem decodes and validates them on every call,
 * while GetStreamItem hands out a fresh copy. After Dispose closes the archive, GetStringItem,
 * GetStreamItem and AvailableItems throw ObjectDisposedException.
 */
using System;
using System.IO;
using Ionic.Zip;
using TISystems.TTC.DocEngine;
using Jalmevo.TTC.DocEngine.Model;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Text;
using System.Linq;

namespace Jalmevo.TTC.DocEngine
{
    public class TemplateImageView : IDisposable
    {
        #region Private members

        private const string CatalogFileName = "MetaInfoCatalog.xml";

        /// <summary>
        /// Used for any extension not found in ReadersByExtensions: UTF-8 text that must be
        /// well-formed XML unless it is empty.
        /// </summary>
        private static readonly TemplateItemReader DefaultReader = new TemplateItemReader
        {
            Validator = ValidateXml,
            AsStringReader = ReadAsUtf8String
        };

        /// <summary>
        /// Keys are lower-case extensions with the dot. .json and .js items are read as UTF-8
        /// without validation. The .dll reader has no Validator and its string reader always
        /// throws, so such items can be read only as streams.
        /// </summary>
        private static readonly IDictionary<string, TemplateItemReader> ReadersByExtensions =
            new Dictionary<string, TemplateItemReader>
            {
                {".json", new TemplateItemReader
                    {
                        AsStringReader = ReadAsUtf8String,
                        Validator = NoValidation
                    }
                },
                {".js", new TemplateItemReader
                    {
                        AsStringReader = ReadAsUtf8String,
                        Validator = NoValidation
                    }
                },
                {".dll", new TemplateItemReader
                    {
                        AsStringReader = NotSupportedReader
                    }
                }
            };

        private bool _disposed;

        private readonly ZipFile _imageZipFile;

        /// <summary>
        /// Null until Items first builds it. It stays null if that build throws, so the next access
        /// starts over.
        /// </summary>
        private IDictionary<string, TemplateItem> _items;

        #endregion

        #region Private methods

        private void Invariant()
        {
            // Checked on every path into the archive, because a disposed ZipFile can no longer be
            // read.
            if (_disposed)
            {
                throw new ObjectDisposedException("TemplateImageView");
            }
        }

        private IDictionary<string, TemplateItem> Items
        {
            get
            {
                Invariant();

                if (_items == null)
                {
                    // Built in a local variable and published only after the whole catalog
                    // succeeds, so a failure leaves no partial cache.
                    var items = new Dictionary<string, TemplateItem>();

                    var entry = _imageZipFile[CatalogFileName];

                    if (entry == null)
                    {
                        throw new TemplateException("Архив не содержит файл " + CatalogFileName);
                    }

                    using (var stream = new MemoryStream())
                    {
                        entry.Extract(stream);
                        stream.Position = 0;

                        // XmlSerializer errors are not wrapped here and reach the caller as they
                        // were thrown.
                        var templateCatalog = DeserializeMetaInfoCatalog(stream);

                        foreach (var metaInfo in templateCatalog.MetaInfo)
                        {
                            var itemEntry = _imageZipFile[metaInfo.FileName];

                            if (itemEntry == null)
                            {
                                throw new TemplateException("Архив не содержит файл " + metaInfo.FileName);
                            }

                            // Only the presence of the entry is checked at this point; content is
                            // neither extracted nor validated until the item is read.
                            var reader = GetItemReader(metaInfo);
                            var item = new TemplateItem(metaInfo.MetaInfoName, reader, itemEntry);

                            // A repeated MetaInfoName makes Add throw ArgumentException, and the
                            // cache stays empty.
                            items.Add(metaInfo.MetaInfoName, item);
                        }
                    }

                    _items = items;
                }

                return _items;
            }
        }

        private TemplateItemReader GetItemReader(MetaInfo metaInfo)
        {
            TemplateItemReader reader;
            // ToLower makes "Script.JS" use the .js reader. Path.GetExtension keeps only the last
            // extension, so "a.xml.json" counts as .json.
            if (!ReadersByExtensions.TryGetValue(Path.GetExtension(metaInfo.FileName.ToLower()), out reader))
            {
                reader = DefaultReader;
            }

            return reader;
        }

        private static MetaInfoCatalog DeserializeMetaInfoCatalog(Stream itemStream)
        {
            var serializer = new XmlSerializer(typeof (MetaInfoCatalog));

            // Disposing this reader also closes the temporary catalog stream, which is not used
            // again.
            using (var reader = new StreamReader(itemStream, Encoding.UTF8))
            {
                return serializer.Deserialize(reader) as MetaInfoCatalog;
            }
        }

        /// <summary>
        /// Получить содержимое элемента образа шаблона в виде строки
        /// </summary>
        /// <param name="name"> Имя элемента </param>
        /// <returns> Содержимое в виде строки </returns>
        public string GetStringItem(string name)
        {
            TemplateItem item;

            if (Items.TryGetValue(name, out item))
            {
                return item.GetAsString();
            }

            // An unknown name yields string.Empty rather than an exception.
            return string.Empty;
        }

        /// <summary>
        /// Получить поток, содержащий данные элемента образа шаблона
        /// </summary>
        public Stream GetStreamItem(string name)
        {
            TemplateItem item;
            if (Items.TryGetValue(name, out item))
            {
                return item.GetAsStream();
            }

            // An unknown name gives null here, unlike GetStringItem.
            return null;
        }

        /// <summary>
        /// Элементы шаблона
        /// </summary>
        public string[] AvailableItems
        {
            get
            {
                return Items.Keys.ToArray();
            }
        }

        private static object ReadAsUtf8String(Stream stream, string itemName)
        {
            // leaveOpen is true, so disposing the reader keeps the cached MemoryStream usable for
            // later reads. Byte-order-mark detection can override the UTF-8 default.
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
            {
                return reader.ReadToEnd();
            }
        }

        private static object NotSupportedReader(Stream stream, string itemName)
        {
            throw new NotSupportedException(string.Format("Элемент шаблона '{0}' не может быть представлен в виде string", itemName));
        }


        #endregion

        #region Public part

        public TemplateImageView(Stream stream)
        {
            // Copying the whole source lets the caller close its stream right after construction.
            // Copying starts at the source's current position.
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;

            _imageZipFile = ZipFile.Read(copy, new ReadOptions { Encoding = Encoding.GetEncoding(866) });
        }

        /// <summary>
        /// Stricter than TemplateImage's check: non-empty text must start with '&lt;' after
        /// whitespace and also parse. For example, "abc" is rejected, while null or empty text
        /// passes.
        /// </summary>
        private static void ValidateXml(object obj)
        {
            string data = obj as string;

            if (!string.IsNullOrEmpty(data))
            {
                string trimmed = data.TrimStart();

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
                else
                {
                    throw new TemplateException("Элемент шаблона не является xml");
                }
            }
        }

        private static void NoValidation(object data)
        { }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            if (_imageZipFile != null)
            {
                _imageZipFile.Dispose();
            }

            // Set last; together with the early return above, it makes repeated Dispose calls do
            // nothing.
            _disposed = true;
        }

        #endregion

        /// <summary>
        /// Pairs a function that decodes the cached stream into an object with a validator for the
        /// resulting string.
        /// </summary>
        private class TemplateItemReader
        {
            public Func<Stream, string, object> AsStringReader { get; set; }

            public Action<object> Validator { get; set; }
        }

        private class TemplateItem
        {
            private readonly string _itemName;

            private readonly TemplateItemReader _reader;

            /// <summary>
            /// Held only until the first extraction, then cleared because the cached bytes replace
            /// it.
            /// </summary>
            private ZipEntry _item;
            
            private MemoryStream _memoryStream;

            private MemoryStream MemoryStream
            {
                get
                {
                    if (_memoryStream == null)
                    {
                        var itemStream = new MemoryStream();

                        _item.Extract(itemStream);
                        _memoryStream = itemStream;
                        _item = null;
                    }

                    // Rewinding on every access lets repeated reads and copies start from the
                    // first byte.
                    _memoryStream.Position = 0;

                    return _memoryStream;
                }
            }

            public TemplateItem(string itemName, TemplateItemReader reader, ZipEntry item)
            {
                _itemName = itemName;
                _reader = reader;
                _item = item;
            }

            /// <summary>
            /// Получить содержимое элемента образа шаблона в виде строки
            /// </summary>
            /// <returns> Содержимое в виде строки </returns>
            public string GetAsString()
            {
                var result = _reader.AsStringReader(MemoryStream, _itemName);

                string strResult = result as string;

                // A non-string result is rejected, while a null result is passed on to the
                // validator as null.
                if (result != null && strResult == null)
                {
                    throw new NotSupportedException(string.Format("Элемент шаблона '{0}' не может быть представлен в виде string", _itemName));
                }

                _reader.Validator(strResult);

                return strResult;
            }

            /// <summary>
            /// Получить поток, содержащий данные элемента образа шаблона
            /// </summary>
            /// <returns>Копия элемента шаблона в виде потока</returns>
            public Stream GetAsStream()
            {
                // A copy is returned so callers can read, seek or dispose it without disturbing
                // the cached stream.
                var copyStream = new MemoryStream();

                MemoryStream.CopyTo(copyStream);
                copyStream.Position = 0;

                return copyStream;
            }
        }
    }
}
