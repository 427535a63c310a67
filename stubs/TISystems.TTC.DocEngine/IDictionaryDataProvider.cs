// Stand-in for the document engine's contract: the engine calls dictionary data providers through it.
using System.Collections.Generic;

namespace TISystems.TTC.DocEngine
{
    public interface IDictionaryDataProvider
    {
        IDictionary<object, object> GetData(params object[] args);
    }
}
