using System.IO;
using System.Text;
using Ionic.Zip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Jalmevo.TTC.DocEngine.Tests
{
    /// <summary>
    /// Builds template archives for the tests: items come as (catalog name, file name, content)
    /// triples, each listed in MetaInfoCatalog.xml; a null content is listed but left out.
    /// </summary>
    internal static class TemplateArchive
    {
        public static void Write(string path, bool withCatalog, params string[] items)
        {
            var catalog = new StringBuilder("<MetaInfoCatalog>");

            using (var zip = new ZipFile())
            {
                for (int i = 0; i < items.Length; i += 3)
                {
                    catalog.AppendFormat("<MetaInfo><MetaInfoName>{0}</MetaInfoName><FileName>{1}</FileName></MetaInfo>",
                        items[i], items[i + 1]);

                    if (items[i + 2] != null)
                    {
                        zip.AddEntry(items[i + 1], Encoding.UTF8.GetBytes(items[i + 2]));
                    }
                }

                if (withCatalog)
                {
                    zip.AddEntry("MetaInfoCatalog.xml", Encoding.UTF8.GetBytes(catalog.Append("</MetaInfoCatalog>").ToString()));
                }

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                zip.Save(path);
            }
        }
    }
}
