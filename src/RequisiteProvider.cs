/*
 * Resolves no requisites: every data reference yields an empty string, and HasPath reports no path
 * for any source.
 */
using TISystems.TTC.DocEngine;

namespace Jalmevo.TTC.DocEngine
{
    public class RequisiteProvider : IRequisiteProvider
    {
        public string GetRequisite(string requisiteDataRef, XmlRepresentation source)
        {
            return string.Empty;
        }

        public bool HasPath(string requisiteDataRef, XmlRepresentation source)
        {
            return false;
        }
    }
}
