// Stand-in for the document engine's contract: the engine asks template meta info as a stream through it.
using System.IO;

namespace TISystems.TTC.DocEngine
{
    public interface IMetaInfoStreamProvider
    {
        Stream GetDocumentMetaInfoStream(string templateHandle, string metaInfoTypeHandle);
    }
}
