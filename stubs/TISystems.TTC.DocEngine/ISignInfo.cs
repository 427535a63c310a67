// Stand-in for the document engine's contract: a signature's details, left empty here.
namespace TISystems.TTC.DocEngine.Certificate
{
    public interface ISignInfo
    {
    }
}
