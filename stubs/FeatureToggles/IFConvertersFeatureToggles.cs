// Stand-in for the shell framework's feature toggles.
namespace NationalInstruments.FeatureToggles
{
    public static class IFConvertersFeatureToggles
    {
        public static bool IsSystemDiagramSupportEnabled { get; set; }
    }
}
