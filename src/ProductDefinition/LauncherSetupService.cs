using System;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Core;
using NationalInstruments.InstrumentStudio.ProductDefinition.Resources;
using NationalInstruments.Shell.Launcher;
using NationalInstruments.Shell.Launcher.View;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Exports the LauncherSetupService to allow for color and text changes made in the Launcher UI specific to the product
    /// defined here (ie. changing text color for a product or replacing the logo that is displayed or changing the page which will be shown in the launcher).
    /// </summary>
    [ExportSetupService(0.1)]
    internal sealed class LauncherSetupService : ILauncherSetupService
    {
        /// <summary>
        /// The brush comes from the shared core theme so the launcher highlight matches the rest of
        /// the framework.
        /// </summary>
        private const string CoreColorsUri = "pack://application:,,,/NationalInstruments.Core;component/Themes/Colors.xaml";
        private const string ApplicationColorBrushString = "NIHighlightBrush";
        private PlatformBrush _applicationColor;

        /// <inheritdoc/>
        public PlatformBrush ApplicationColor
        {
            get
            {
                // The dictionary is loaded once on first access and the brush is cached; a missing
                // key or a non-Brush resource leaves the field null and the load is retried on the
                // next read.
                if (_applicationColor == null)
                {
                    ResourceDictionary resourceDictionary = new ResourceDictionary() { Source = new Uri(CoreColorsUri) };
                    _applicationColor = resourceDictionary[ApplicationColorBrushString] as Brush;
                }

                return _applicationColor;
            }
        }

        /// <inheritdoc/>
        public Guid DefaultLauncherPageId => CommonPageIdentifiers.WelcomeMatId;

        // Set this value to false in order to disable the System Network page generation prompt from appearing in the Launcher.
        /// <inheritdoc/>
        public bool ShowNetworkSystemsPage => false;

        /// <inheritdoc/>
        public string GetLauncherString(Guid pageId, LauncherStringType stringType)
        {
            // An empty string for every page and string type means no launcher text is overridden
            // by this product.
            return String.Empty;
        }

        /// <inheritdoc/>
        public PlatformImage GetApplicationSpecificImage(LauncherApplicationSpecificImage kind)
        {
            PlatformImage image;
            switch (kind)
            {
                // Only the application logo is supplied; every other image kind gets the null
                // image.
                case LauncherApplicationSpecificImage.ApplicationLogo:
                    image = ResourceHelpers.LoadImage(typeof(Images), "Resources/Images/ApplicationLogo.png");
                    break;
                default:
                    image = PlatformImage.NullImage;
                    break;
            }

            return image;
        }
    }
}
