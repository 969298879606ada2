using System.ComponentModel.Composition;
using NationalInstruments.InstrumentStudio.ProductDefinition.Resources;
using NationalInstruments.Shell.Launcher.Model;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// CompositeLauncherPageModel pane shown on the left of the webpage presented by the Launcher.
    /// </summary>
    [Export(typeof(ProjectPage))]
    internal sealed class ProjectPage : CompositeLauncherPageModel
    {
        /// <inheritdoc cref="CompositeLauncherPageModel()"/>
        public ProjectPage()
        {
        }
    }
}
