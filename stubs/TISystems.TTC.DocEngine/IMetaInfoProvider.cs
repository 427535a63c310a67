// Stand-in for the document engine's contract: the engine asks template meta info through it.
using System.Collections.Generic;

namespace TISystems.TTC.DocEngine
{
    public interface IMetaInfoProvider
    {
        string GetDocumentMetaInfo(string templateHandle, string metaInfoTypeHandle);

        IList<string> GetAllTemplateHandles();

        IList<string> GetTemplateMetaInfoTypeHandles(string templateHandle);
    }
}
