// Stand-in for the shell framework's documents and document manager.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.Shell.Launcher.Model;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Mutation;

namespace NationalInstruments.Shell
{
    public class Document
    {
        public string FilePath { get; internal set; }

        public bool IsOpenForEdit { get; internal set; }

        internal IDocumentManager Manager { get; set; }

        /// <summary>Reads the document's state from its file.</summary>
        protected internal virtual void Load()
        {
        }
    }

    public interface ICloseHandler
    {
        Task OnClosingAsync();
    }

    public interface IDocumentCloseHandlerProvider
    {
        Task<IEnumerable<ICloseHandler>> GetCloseHandlersAsync(Document document);
    }

    public interface IDocumentManager
    {
        IEnumerable<Document> OpenDocuments { get; }

        Project ActiveProject { get; }

        Task<Document> OpenDocumentAsync(string filePath, bool forEdit);

        Document AddDocument(Document document);

        Task CloseDocumentAsync(Document document);

        Task<Project> OpenProject(bool browse, string filePath, string initialDirectory, string dialogTitle);

        Task<Project> CreateProjectAsync(ProjectCreateInfo createInfo);

        void CloseProject();
    }

    [Export(typeof(IDocumentManager))]
    public sealed class DocumentManager : IDocumentManager
    {
        // The stand-in's own file types; any other file opens as a plain document.
        private static readonly Dictionary<string, Func<Document>> DocumentTypes = new Dictionary<string, Func<Document>>(StringComparer.OrdinalIgnoreCase)
        {
            [".uit"] = () => new UnifiedTaskDocument(),
            [".instrumentmodel"] = () => new InstrumentModelDocument(),
        };

        private readonly List<Document> _documents = new List<Document>();

        [Import]
        public ICompositionHost Host { get; set; }

        [Import]
        public RecentProjectsManager RecentProjectsManager { get; set; }

        [ImportMany]
        public IEnumerable<ForwardMutation> ForwardMutations { get; set; }

        [ImportMany]
        public IEnumerable<IDocumentCloseHandlerProvider> CloseHandlerProviders { get; set; }

        [ImportMany]
        public IEnumerable<IProjectInitialization> ProjectInitializations { get; set; }

        [ImportMany]
        public IEnumerable<IProjectCreationParticipant> ProjectCreationParticipants { get; set; }

        public IEnumerable<Document> OpenDocuments => _documents.ToList();

        public Project ActiveProject { get; private set; }

        public Task<Document> OpenDocumentAsync(string filePath, bool forEdit)
        {
            var document = _documents.FirstOrDefault(d => string.Equals(d.FilePath, filePath, StringComparison.OrdinalIgnoreCase));
            if (document == null)
            {
                document = DocumentTypes.TryGetValue(Path.GetExtension(filePath), out var create) ? create() : new Document();
                document.FilePath = filePath;
                document.Load();
                AddDocument(document);
            }

            document.IsOpenForEdit |= forEdit;
            return Task.FromResult(document);
        }

        public Document AddDocument(Document document)
        {
            document.Manager = this;
            _documents.Add(document);
            return document;
        }

        public async Task CloseDocumentAsync(Document document)
        {
            foreach (var provider in CloseHandlerProviders)
            {
                foreach (var handler in await provider.GetCloseHandlersAsync(document))
                {
                    await handler.OnClosingAsync();
                }
            }

            _documents.Remove(document);
        }

        public async Task<Project> OpenProject(bool browse, string filePath, string initialDirectory, string dialogTitle)
        {
            if (browse)
            {
                filePath = BrowseForProject(initialDirectory, dialogTitle);
            }

            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            var root = XElement.Load(filePath);
            foreach (var mutation in ForwardMutations)
            {
                mutation.MutateForward(ref root, out _);
            }

            ActiveProject = new Project(filePath, root);
            RecentProjectsManager.AddRecentFile(filePath);
            foreach (var initialization in ProjectInitializations)
            {
                await initialization.OnSourceFileBackgroundLoadCompleteAsync(ActiveProject);
            }

            return ActiveProject;
        }

        public async Task<Project> CreateProjectAsync(ProjectCreateInfo createInfo)
        {
            foreach (var participant in ProjectCreationParticipants)
            {
                await participant.PrepareForNewProjectAsync(Host, createInfo);
            }

            ActiveProject = new Project(null, new XElement(MutationHelpers.ProjectElementName));
            foreach (var participant in ProjectCreationParticipants)
            {
                await participant.PrepareNewProjectAsync(ActiveProject, createInfo);
            }

            return ActiveProject;
        }

        public void CloseProject()
        {
            ActiveProject = null;
        }

        private static string BrowseForProject(string initialDirectory, string dialogTitle)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { InitialDirectory = initialDirectory, Title = dialogTitle };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
