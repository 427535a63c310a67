// Stand-in for the document engine's contract: the engine calls certificate providers through it.
using System.Collections.Generic;
using TISystems.TTC.DocEngine.Certificate;

namespace TISystems.TTC.DocEngine
{
    public interface ICertificateProvider
    {
        string GetCurrentCertificateOwner();

        string GetCurrentCertificateOwnerOrgName();

        string GetCurrentCertificateOwnerInn();

        IList<ISignInfo> GetSignInfo(string signatureBase64String);

        string GetCurrentCertificateOwnerPosition();

        bool TryGetCurrentCertificateField(string fieldName, out string fieldValue);
    }
}
