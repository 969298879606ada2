/*
 * Supplies the welcome mat as a top-level launcher page. Composition builds the factory with the
 * host, and each request for a page control yields a new WelcomeMat bound to a freshly created
 * WelcomeMatViewModel.
 */
using System.ComponentModel.Composition;
using NationalInstruments.Composition;
using NationalInstruments.Shell.Launcher;
using NationalInstruments.Shell.Launcher.View;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Page factory for the Instrument Studio Welcome Mat.
    /// </summary>
    [ExportLauncherTopLevelPage("{26FE3A66-B5DA-40A2-9089-4E2EBB6D4731}", 0d)]
    public sealed class WelcomeMatPageFactory : LauncherPageFactory
    {
        [ImportingConstructor]
        public WelcomeMatPageFactory(ICompositionHost host)
        {
            Host = host;
            PageInformation = host.CreateInstance<ProjectPageInformation>();
        }

        /// <inheritdoc />
        public override TopLevelPageInformation PageInformation { get; }

        /// <inheritdoc />
        public override LauncherPageControl CreateLauncherPageControl(ILauncherViewModel launcherViewModel)
        {
            // Each control gets its own view model, so pages do not share recent-project state or
            // event listeners.
            return new WelcomeMat
            {
                DataContext = Host.CreateInstance<WelcomeMatViewModel>()
            };
        }
    }
}
