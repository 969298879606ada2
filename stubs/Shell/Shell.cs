// Stand-in for the shell framework's extension points: preferences pages, project initialization and status-bar content.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemDesigner;

namespace NationalInstruments.Shell
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportUserPreferencesAttribute : ExportAttribute
    {
        public ExportUserPreferencesAttribute()
            : base(typeof(UserPreferencesProvider))
        {
        }

        public double Weight { get; set; }
    }

    public abstract class UserPreferencesProvider
    {
        [Import]
        public ICompositionHost Host { get; set; }

        public abstract string PreferencesPageName { get; }

        public abstract UserPreferencesPage CreatePage();
    }

    public class UserPreferencesPage
    {
    }

    public sealed class AboutOptionsControl
    {
        public string Copyright { get; set; }
    }

    public sealed class AboutOptionsControlPage : UserPreferencesPage
    {
        public IApplicationFeatureSet FeatureSet { get; set; }

        public AboutOptionsControl AboutOptionsControl { get; } = new AboutOptionsControl();
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportProjectInitializationAttribute : ExportAttribute
    {
        public ExportProjectInitializationAttribute(float weight)
            : base(typeof(IProjectInitialization))
        {
            Weight = weight;
        }

        public float Weight { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportProjectCreationParticipantAttribute : ExportAttribute
    {
        public ExportProjectCreationParticipantAttribute()
            : base(typeof(IProjectCreationParticipant))
        {
        }
    }

    public interface IProjectInitialization
    {
        void OnProjectParsed(Project project, IParsableVersionInformation parsedVersionInfo);

        Task OnSourceFileBackgroundLoadCompleteAsync(Project project);
    }

    public interface IProjectCreationParticipant
    {
        Task PrepareForNewProjectAsync(ICompositionHost host, ProjectCreateInfo projectCreateInfo);

        Task PrepareNewProjectAsync(Project createdProject, ProjectCreateInfo projectCreateInfo);
    }

    public sealed class ProjectCreateInfo
    {
    }

    public sealed class CommandLineArguments
    {
    }

    public interface IStatusBarContentProvider
    {
        PlatformVisual CreateContent();
    }

    public static class ShellUtilities
    {
        /// <summary>Creates a new unified task document of the given type for the devices and opens it for editing.</summary>
        public static Task<UnifiedTaskDocument> CreateAndEditUnifiedTaskDocumentAsync(
            ICompositionHost host, string documentType, IEnumerable<string> deviceNames, UnifiedTaskLayoutCreationMode layoutMode)
        {
            var document = new UnifiedTaskDocument { DocumentType = documentType, LayoutMode = layoutMode, IsOpenForEdit = true };
            document.Devices.AddRange(deviceNames);
            host.GetSharedExportedValue<IDocumentManager>().AddDocument(document);
            return Task.FromResult(document);
        }
    }
}
