// Stand-in for the shell framework's layout modes of a new unified task.
namespace NationalInstruments.SystemDesigner
{
    public enum UnifiedTaskLayoutCreationMode
    {
        UseConfiguredLayout,
        ManualCustomization,
        TaskiView,
    }
}
