/*
 * Answers certificate queries as if no certificate were present: each owner getter returns
 * string.Empty and field lookups never succeed.
 */
using System;
using System.Collections.Generic;
using TISystems.TTC.DocEngine;
using TISystems.TTC.DocEngine.Certificate;

namespace Jalmevo.TTC.DocEngine
{
    public class CertificateProvider : ICertificateProvider
    {
        public string GetCurrentCertificateOwner()
        {
            return string.Empty;
        }

        public string GetCurrentCertificateOwnerOrgName()
        {
            return string.Empty;
        }

        public string GetCurrentCertificateOwnerInn()
        {
            return string.Empty;
        }

        public IList<ISignInfo> GetSignInfo(string signatureBase64String)
        {
            // Signature parsing is not supported; any call throws NotSupportedException, whatever
            // the Base64 input.
            throw new NotSupportedException();
        }

        public string GetCurrentCertificateOwnerPosition()
        {
            return string.Empty;
        }

        public bool TryGetCurrentCertificateField(string fieldName, out string fieldValue)
        {
            // Every field name gives false with a null value, so callers must always take their
            // not-found path.
            fieldValue = null;
            return false;
        }
    }
}
