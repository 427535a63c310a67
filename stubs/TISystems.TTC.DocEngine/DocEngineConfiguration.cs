// Stand-in for the document engine's configuration: the host sets the forms folder before it creates a provider.
namespace TISystems.TTC.DocEngine
{
    public static class DocEngineConfiguration
    {
        public static class Settings
        {
            public static string DefaultMetaInfoProviderFormsFolder { get; set; }
        }
    }
}
