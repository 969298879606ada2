// Stand-in for the shell framework's system diagram: a new project with an empty diagram document.
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Shell;

namespace NationalInstruments.SystemDiagram.Design
{
    public static class LiveSystemUtilities
    {
        public static async Task OpenLiveSystemForNewProjectAsync(ICompositionHost host)
        {
            var documentManager = host.GetSharedExportedValue<IDocumentManager>();
            await documentManager.CreateProjectAsync(new ProjectCreateInfo());
            documentManager.AddDocument(new Document());
        }
    }
}
