/*
 * Returns a new, empty dictionary on every call and ignores all arguments.
 */
using System.Collections.Generic;
using TISystems.TTC.DocEngine;

namespace Jalmevo.TTC.DocEngine
{
    public class DictionaryDataProvider : IDictionaryDataProvider
    {
        public IDictionary<object, object> GetData(params object[] args)
        {
            return new Dictionary<object, object>();
        }
    }
}
