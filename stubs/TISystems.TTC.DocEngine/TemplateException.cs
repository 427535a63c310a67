// Stand-in for the document engine's contract: the error a provider gives for a missing or bad template.
using System;

namespace TISystems.TTC.DocEngine
{
    public class TemplateException : Exception
    {
        public TemplateException(string message)
            : base(message)
        {
        }

        public TemplateException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
