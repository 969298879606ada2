// Stand-in for the shell framework's platform resources.
namespace NationalInstruments.PlatformFramework.Resources
{
    public static class LocalizedStrings
    {
        public static string AboutOptionsControlPage_PreferencesPageName => "About";
    }
}
