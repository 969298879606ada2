using System.ComponentModel.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentStudio.ProductDefinition.Resources;
using NationalInstruments.Shell;
using PlatformResources = NationalInstruments.PlatformFramework.Resources;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Class to provide the logic for creating the about page for Instrument Studio.
    /// </summary>
    [PartMetadata("ExportIdentifier", "{BF2C02EB-0E19-4AD3-A912-F49D06F49705}")]
    [ExportUserPreferences(Weight = 1d)]
    public class InstrumentStudioAboutPageProvider : UserPreferencesProvider
    {
        /// <summary>
        /// Gets the name of the preferences page as it will be displayed.
        /// </summary>
        /// <value>The name of the preferences page.</value>
        /// <remarks>
        /// <para>This is the name of the page as it will be displayed in the UI.</para>
        /// </remarks>
        public override string PreferencesPageName
        {
            // The display name comes from the shared platform resources, so it matches the about
            // page of other products built on the same framework.
            get { return PlatformResources.LocalizedStrings.AboutOptionsControlPage_PreferencesPageName; }
        }

        /// <summary>
        /// Allows creation of the preferences page.
        /// </summary>
        /// <returns>The preferences page the preferences provider can create.</returns>
        /// <remarks>
        /// <para>This creates the page and allows it to be placed into a preferences dialog or other location within the UI.
        /// The returned page will be exported and placed into the user preferences using MEF.</para>
        /// </remarks>
        public override UserPreferencesPage CreatePage()
        {
            return new AboutOptionsControlPage
            {
                FeatureSet = Host.GetSharedExportedValue<IApplicationFeatureSet>(),
                AboutOptionsControl =
                {
                    Copyright = Strings.Copyright
                }
            };
        }
    }
}
