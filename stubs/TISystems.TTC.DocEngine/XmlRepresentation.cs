// Stand-in for the document engine's contract: a document's XML form, left empty here.
namespace TISystems.TTC.DocEngine
{
    public class XmlRepresentation
    {
    }
}
