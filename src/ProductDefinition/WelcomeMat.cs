using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Shell.Launcher.View;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// UI control for the Instrument Studio Welcome Mat.
    /// </summary>
    public class WelcomeMat : LauncherPageControl
    {
        /// <summary>
        /// Points the default style key at this type, so that WPF looks up the WelcomeMat style in
        /// the theme resources instead of the base launcher page style.
        /// </summary>
        static WelcomeMat()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WelcomeMat),
                                                     new FrameworkPropertyMetadata(typeof(WelcomeMat)));
        }
    }
}
