// Stand-in for the document engine's contract: the engine calls requisite providers through it.
namespace TISystems.TTC.DocEngine
{
    public interface IRequisiteProvider
    {
        string GetRequisite(string requisiteDataRef, XmlRepresentation source);

        bool HasPath(string requisiteDataRef, XmlRepresentation source);
    }
}
