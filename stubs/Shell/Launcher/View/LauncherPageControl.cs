// Stand-in for the shell framework's launcher views.
using System.Windows.Controls;

namespace NationalInstruments.Shell.Launcher.View
{
    public class LauncherPageControl : Control
    {
    }

    public enum LauncherApplicationSpecificImage
    {
        ApplicationLogo,
        SplashScreen,
    }
}
