// Stand-in for the shell framework's launcher: its pages, setup services and base view models.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.Shell.Event;
using NationalInstruments.Shell.Launcher.Model;
using NationalInstruments.Shell.Launcher.View;

namespace NationalInstruments.Shell.Launcher
{
    public static class CommonPageIdentifiers
    {
        public static readonly Guid WelcomeMatId = new Guid("{26FE3A66-B5DA-40A2-9089-4E2EBB6D4731}");
    }

    public enum LauncherStringType
    {
        Title,
    }

    public interface ISetupServiceMetadata
    {
        double Weight { get; }
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportSetupServiceAttribute : ExportAttribute, ISetupServiceMetadata
    {
        public ExportSetupServiceAttribute(double weight)
            : base(typeof(ILauncherSetupService))
        {
            Weight = weight;
        }

        public double Weight { get; }
    }

    public interface ILauncherSetupService
    {
        PlatformBrush ApplicationColor { get; }

        Guid DefaultLauncherPageId { get; }

        bool ShowNetworkSystemsPage { get; }

        string GetLauncherString(Guid pageId, LauncherStringType stringType);

        PlatformImage GetApplicationSpecificImage(LauncherApplicationSpecificImage kind);
    }

    public static class SetupServiceExtensions
    {
        /// <summary>The setup service with the greatest weight wins.</summary>
        public static ILauncherSetupService GetSetupService(this IEnumerable<Lazy<ILauncherSetupService, ISetupServiceMetadata>> setupServices) =>
            setupServices.OrderByDescending(service => service.Metadata.Weight).First().Value;
    }

    public abstract class TopLevelPageInformation
    {
        public abstract string Description { get; }

        public abstract PlatformBrush PageColor { get; }

        public abstract string NavigationText { get; }
    }

    public interface ILauncherTopLevelPageMetadata
    {
        string PageId { get; }

        double Weight { get; }
    }

    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExportLauncherTopLevelPageAttribute : ExportAttribute, ILauncherTopLevelPageMetadata
    {
        public ExportLauncherTopLevelPageAttribute(string pageId, double weight)
            : base(typeof(LauncherPageFactory))
        {
            PageId = pageId;
            Weight = weight;
        }

        public string PageId { get; }

        public double Weight { get; }
    }

    public interface ILauncherViewModel
    {
    }

    public abstract class LauncherPageFactory
    {
        protected ICompositionHost Host { get; set; }

        public abstract TopLevelPageInformation PageInformation { get; }

        public abstract LauncherPageControl CreateLauncherPageControl(ILauncherViewModel launcherViewModel);
    }

    public interface ILauncherLeavesComponentViewModel
    {
        ObservableCollection<ILauncherLeafViewModel> Leaves { get; }
    }

    public sealed class BaseLeavesComponentViewModel : ILauncherLeavesComponentViewModel
    {
        public BaseLeavesComponentViewModel(ObservableCollection<ILauncherLeafViewModel> leaves, bool showHeader)
        {
            Leaves = leaves;
        }

        public ObservableCollection<ILauncherLeafViewModel> Leaves { get; }
    }

    public sealed class LauncherLeafFactory
    {
        private readonly Func<ILauncherLeafModel, ICompositionHost, ILauncherLeafViewModel> _createLeaf;

        public LauncherLeafFactory(Func<ILauncherLeafModel, ICompositionHost, ILauncherLeafViewModel> createLeaf)
        {
            _createLeaf = createLeaf;
        }

        public ILauncherLeafViewModel CreateLeaf(ILauncherLeafModel leafModel, ICompositionHost host) => _createLeaf(leafModel, host);
    }

    public sealed class LauncherViewModelCache
    {
        public void PurgeViewModel(object viewModel) => (viewModel as IDisposable)?.Dispose();
    }

    public abstract class LauncherTopLevelPageViewModel : BaseViewModel, IPartImportsSatisfiedNotification, IWeakEventListener, IDisposable
    {
        protected LauncherTopLevelPageViewModel()
        {
            LeafFactory = new LauncherLeafFactory(CreateLeaf);
        }

        [Import]
        public ICompositionHost Host { get; set; }

        public virtual bool HasHeaderArea => true;

        public virtual Brush BackgroundBrush => null;

        public CompositeLauncherPageModel Model { get; protected set; }

        public TopLevelPageInformation PageInformation { get; protected set; }

        public LauncherLeafFactory LeafFactory { get; }

        public LauncherViewModelCache LauncherViewModelCache { get; } = new LauncherViewModelCache();

        public virtual void OnImportsSatisfied()
        {
        }

        public virtual bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e) => true;

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing)
        {
        }

        protected abstract ILauncherLeafViewModel CreateLeaf(ILauncherLeafModel leafModel, ICompositionHost host);
    }
}
