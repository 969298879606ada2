/*
 * Backs the welcome mat page with a list of task commands and a view of up to eight recent
 * projects. Once imports are satisfied, it takes the shared recent files page, listens weakly to
 * its Leaves collection and builds leaf view models from the first eight entries. Later changes to
 * that collection are mirrored into the shown list by HandleRecentProjectsChanged. Opening a
 * recent leaf sets a flag that suppresses Move changes, and when the open finishes the shared
 * Leaves are rebuilt from the recent projects manager, which flows back through the same listener.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.FeatureToggles;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Constants;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.InstrumentStudio.ProductDefinition.Resources;
using NationalInstruments.Shell;
using NationalInstruments.Shell.Event;
using NationalInstruments.Shell.Launcher;
using NationalInstruments.Shell.Launcher.Command;
using NationalInstruments.Shell.Launcher.Model;
using NationalInstruments.Shell.Launcher.View;
using NationalInstruments.SystemDesigner;
using NationalInstruments.SystemDiagram.Design;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// View Model for the Welcome Mat.
    /// </summary>
    internal sealed class WelcomeMatViewModel : LauncherTopLevelPageViewModel
    {
        #region Constants

        /// <summary>
        /// Pack URI base for images in this plugin's resources; each command appends its own file
        /// name.
        /// </summary>
        private const string ImageSourcePrefix = "pack://application:,,,/NationalInstruments.InstrumentStudio.ProductDefinition.Plugin;component/resources/images/";
        // The maximum number of recent projects displayed in the welcome mat.
        private const int MaximumNumberOfRecentProjectsToShow = 8;

        #endregion

        #region Fields

        // Recent project info
        private RecentFilesPage _recentFilesPage;
        /// <summary>
        /// True between a recent leaf's LeafWillOpen and LeafOpened events; while it is set, Move
        /// changes from the shared list are ignored.
        /// </summary>
        private bool _recentLeafOpening;

        #endregion

        #region Constructors

        /// <summary>
        /// Commands are built here, before imports are satisfied; their handlers read Host only
        /// when they run.
        /// </summary>
        public WelcomeMatViewModel()
        {
            InitializeWelcomeMatCommands();
        }

        #endregion

        #region Properties

        public override bool HasHeaderArea => false;

        public override Brush BackgroundBrush => Brushes.Transparent;

        public ICommand BrowseCommand { get; private set; }

        public ICommand ShowLeafOverlayCommand { get; private set; }

        /// <summary>
        /// Gets or sets the component view model for the leaves in the recent projects.
        /// </summary>
        public ILauncherLeavesComponentViewModel RecentProjectsLeaves { get; private set; }

        /// <summary>
        /// Filled once in the constructor with three or four entries. System Diagram comes first
        /// and appears only when its feature toggle is on.
        /// </summary>
        public IList<WelcomeMatCommand> WelcomeMatCommands { get; private set; }

        #endregion

        #region Overidden Methods

        /// <summary>
        /// The recent projects view and the browse and leaf commands stay null until this runs.
        /// </summary>
        public override void OnImportsSatisfied()
        {
            base.OnImportsSatisfied();
            Model = Host.GetSharedExportedValue<ProjectPage>();
            PageInformation = Host.CreateInstance<ProjectPageInformation>();
            BrowseCommand = new RelayCommand(OnBrowse);
            ShowLeafOverlayCommand = new RelayCommand(ExecutedShowLeafOverlayCommand, CanExecuteShowLeafOverlayCommand);

            _recentFilesPage = Host.GetSharedExportedValue<RecentFilesPage>();
            // With a weak listener, the shared collection does not keep this view model alive; its
            // changes arrive through ReceiveWeakEvent.
            CollectionChangedEventManager.AddListener(_recentFilesPage.Leaves, this);
            // Taking the first eight keeps the shown list a prefix of the shared list. Shown
            // indexes therefore equal shared indexes below eight, which
            // HandleRecentProjectsChanged relies on.
            RecentProjectsLeaves = new BaseLeavesComponentViewModel(
                new ObservableCollection<ILauncherLeafViewModel>(
                    _recentFilesPage.Leaves.Select(model => LeafFactory.CreateLeaf(model, Host))
                                          .Take(MaximumNumberOfRecentProjectsToShow)),
                false);
            _recentLeafOpening = false;
        }

        /// <summary>
        /// Only collection changes from the shared Leaves are mirrored here; every event is still
        /// passed on to the base.
        /// </summary>
        public override bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof (CollectionChangedEventManager) && _recentFilesPage != null && sender == _recentFilesPage.Leaves)
            {
                HandleRecentProjectsChanged((NotifyCollectionChangedEventArgs) e);
            }
            return base.ReceiveWeakEvent(managerType, sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The recent files page is shared, so only this view model's listener is released.
                if (_recentFilesPage != null)
                {
                    CollectionChangedEventManager.RemoveListener(_recentFilesPage.Leaves, this);
                }
            }
            base.Dispose(disposing); 
        }

        /// <summary>
        /// Each recent leaf has both open events wired to this view model, and UnregisterLeaf
        /// removes them. The recent files page must already be set, so this works only after
        /// OnImportsSatisfied.
        /// </summary>
        protected override ILauncherLeafViewModel CreateLeaf(ILauncherLeafModel leafModel, ICompositionHost host)
        {
            var leaf = new RecentLauncherLeafViewModel(leafModel, host, _recentFilesPage.RecentProjectsManager);
            leaf.LeafOpened += RecentLeaf_LeafOpened;
            leaf.LeafWillOpen += RecentLeaf_LeafWillOpen;

            return leaf;
        }

        #endregion

        #region Private Methods

        private void InitializeWelcomeMatCommands()
        {
            ICommand systemDiagramCommand = new RelayCommand(o => HandleSystemDiagramCommand(o), o => true);
            ICommand autoGenerateCommand = new RelayCommand(o => HandleAutoGenerateCommand(o), o => true);
            ICommand customizeBenchCommand = new RelayCommand(o => HandleCustomizeBenchCommand(o), o => true);
            ICommand debugCommand = new RelayCommand(o => HandleDebugCommand(o), o => true);
            WelcomeMatCommands = new List<WelcomeMatCommand>();

            if (IFConvertersFeatureToggles.IsSystemDiagramSupportEnabled)
            {
                WelcomeMatCommands.Add(
                    new WelcomeMatCommand
                    {
                        Header = Strings.SystemDiagramHeader,
                        Description = Strings.SystemDiagramDescription,
                        Command = systemDiagramCommand,
                        ImageSource = ImageSourcePrefix + "systemdiagram.png"
                    });
            }

            WelcomeMatCommands.Add(
                new WelcomeMatCommand
                {
                    Header = Strings.AutoGenerateHeader,
                    Description = Strings.AutoGenerateDescription,
                    Command = autoGenerateCommand,
                    ImageSource = ImageSourcePrefix + "autogenerate.png"
                });
            WelcomeMatCommands.Add(
                new WelcomeMatCommand
                {
                    Header = Strings.CustomizeBenchHeader,
                    Description = Strings.CustomizeBenchDescription,
                    Command = customizeBenchCommand,
                    ImageSource = ImageSourcePrefix + "customize.png"
                });
            WelcomeMatCommands.Add(
                new WelcomeMatCommand
                {
                    Header = Strings.DebugHeader,
                    Description = Strings.DebugDescription,
                    Command = debugCommand,
                    ImageSource = ImageSourcePrefix + "debug.png"
                });
        }

        /// <summary>
        /// Each handler starts an asynchronous operation without waiting for it, and the command
        /// parameter is unused.
        /// </summary>
        private void HandleSystemDiagramCommand(object commandParameter)
        {
            LiveSystemUtilities.OpenLiveSystemForNewProjectAsync(Host).IgnoreAwait();
        }

        /// <summary>
        /// Creates the same document type as the customize command with no selected devices; the
        /// two differ only in layout mode.
        /// </summary>
        private void HandleAutoGenerateCommand(object commandParameter)
        {
            ShellUtilities.CreateAndEditUnifiedTaskDocumentAsync(Host,
                "NationalInstruments.InstrumentFramework.Document.SourceModel.UnifiedTask",
                InstrumentCreation.NoSelectedDevices,
                UnifiedTaskLayoutCreationMode.UseConfiguredLayout)
                .IgnoreAwait();
        }

        private void HandleCustomizeBenchCommand(object commandParameter)
        {
            ShellUtilities.CreateAndEditUnifiedTaskDocumentAsync(Host,
                "NationalInstruments.InstrumentFramework.Document.SourceModel.UnifiedTask",
                InstrumentCreation.NoSelectedDevices,
                UnifiedTaskLayoutCreationMode.ManualCustomization)
                .IgnoreAwait();
        }

        /// <summary>
        /// Only devices whose server is not remote are passed on. For example, two local debuggable
        /// devices give TaskiView with both device names, while only remote devices give
        /// ManualCustomization with an empty device list.
        /// </summary>
        private void HandleDebugCommand(object commandParameter)
        {
            var unifiedDeviceManager = Host.GetSharedExportedValue<UnifiedDeviceManager>();
            var localDebuggableDescriptors =
                unifiedDeviceManager.DebuggableDevices.Where(d => d.Server.IsRemote is false).ToList();
            UnifiedTaskLayoutCreationMode layout;
            if (localDebuggableDescriptors.Count > 0)
            {
                layout = UnifiedTaskLayoutCreationMode.TaskiView;
            }
            else
            {
                // If we are not debugging a local device (which would have used the default TaskiView), then apply the general Debug Layout.
                layout = UnifiedTaskLayoutCreationMode.ManualCustomization;
            }

            ShellUtilities.CreateAndEditUnifiedTaskDocumentAsync(Host,
                "NationalInstruments.InstrumentFramework.Document.SourceModel.UnifiedTask",
                localDebuggableDescriptors.Select(descriptor => descriptor.DeviceName),
                layout)
                .IgnoreAwait();
        }


        private void OnBrowse(object parameter)
        {
            Host.GetSharedExportedValue<IDocumentManager>().OpenProject(true, null, string.Empty, null);
        }

        private void ExecutedShowLeafOverlayCommand(object parameter)
        {
            var leaf = parameter as ILauncherLeafViewModel;

            if (leaf == null) return;

            leaf.OpenLeafCommand.Execute(null);
        }

        /// <summary>
        /// A leaf can be opened only when it is an ILauncherLeafViewModel with no disabled-state
        /// info; any other value, including null, cannot run the command.
        /// </summary>
        private bool CanExecuteShowLeafOverlayCommand(object parameter)
        {
            var leaf = parameter as ILauncherLeafViewModel;

            if (leaf == null) return false;

            return leaf.DisabledStateInfo == null;
        }

        /// <summary>
        /// Keeps RecentProjectsLeaves a copy of the first eight shared entries and uses the shared
        /// list's indexes directly. For example, with eight shown, a Move from 10 to 2 becomes an
        /// Add at 2 and the ninth leaf is trimmed. A Move from 3 to 12 becomes a Remove at 3.
        /// </summary>
        private void HandleRecentProjectsChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Move:
                    // Moves raised while a recent leaf is opening are skipped because the shared
                    // list is rebuilt once the open finishes.
                    if (_recentLeafOpening)
                    {
                        break;
                    }
                    // A move into or out of the shown window is an add or a removal there.
                    if (e.OldStartingIndex >= RecentProjectsLeaves.Leaves.Count)
                    {
                        goto case NotifyCollectionChangedAction.Add;
                    }
                    if (e.NewStartingIndex >= RecentProjectsLeaves.Leaves.Count)
                    {
                        goto case NotifyCollectionChangedAction.Remove;
                    }
                    // Both indexes fall inside the shown list here, so the move is applied as it
                    // is.
                    RecentProjectsLeaves.Leaves.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                // Replacements are not mirrored, so a replaced shared entry keeps its old leaf in
                // the shown list.
                case NotifyCollectionChangedAction.Replace:
                    // Do nothing.
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // A removal past the shown window has no leaf to drop.
                    if (e.OldStartingIndex >= RecentProjectsLeaves.Leaves.Count)
                    {
                        break;
                    }
                    // Removal goes through UnregisterLeaf so the leaf's open handlers and cached
                    // view model are released as well. The cast fails if the leaf is not a
                    // RecentLauncherLeafViewModel.
                    UnregisterLeaf((RecentLauncherLeafViewModel)RecentProjectsLeaves.Leaves[e.OldStartingIndex]);
                    break;
                case NotifyCollectionChangedAction.Add:
                    // Items whose starting index is eight or higher are not inserted, and each new
                    // item is inserted at the same starting index.
                    foreach (LauncherProjectEntry newItem in e.NewItems)
                    {
                        if (e.NewStartingIndex < MaximumNumberOfRecentProjectsToShow)
                        {
                            RecentProjectsLeaves.Leaves.Insert(e.NewStartingIndex, LeafFactory.CreateLeaf(newItem, Host));
                        }
                    }
                    // An insert can push the list past eight, so every leaf after the eighth is
                    // unregistered. The leaves are taken from a copied list because each removal
                    // changes the collection.
                    if (RecentProjectsLeaves.Leaves.Count > MaximumNumberOfRecentProjectsToShow)
                    {
                        foreach (RecentLauncherLeafViewModel leaf in RecentProjectsLeaves.Leaves.Skip(MaximumNumberOfRecentProjectsToShow).ToList())
                        {
                            UnregisterLeaf(leaf);
                        }
                    }
                    break;
                // Reset drops all shown leaves directly, without UnregisterLeaf.
                case NotifyCollectionChangedAction.Reset:
                    RecentProjectsLeaves.Leaves.Clear();
                    break;
            }
        }

        private void RecentLeaf_LeafWillOpen(object sender, EventArgs e)
        {
            _recentLeafOpening = true;
        }

        /// <summary>
        /// Clearing and refilling the shared list in the manager's order sends changes back through
        /// ReceiveWeakEvent, so the shown list is rebuilt to match. The flag is cleared first so
        /// that later Moves are handled again.
        /// </summary>
        private void RecentLeaf_LeafOpened(object sender, EventArgs e)
        {
            _recentLeafOpening = false;
            // If you open a recent leaf, since we have no knowledge of the indexes, we need
            // to shallow sync all the recent projects after an open occurs
            _recentFilesPage.Leaves.Clear();
            foreach (var recentProject in _recentFilesPage.RecentProjectsManager.RecentFiles)
            {
                _recentFilesPage.Leaves.Add(new RecentProjectEntry(recentProject));
            }
        }

        /// <summary>
        /// Handlers are detached before removal, so a removed leaf can no longer set the opening
        /// flag or trigger a resync. The cache purge is skipped when no cache is set.
        /// </summary>
        private void UnregisterLeaf(RecentLauncherLeafViewModel leaf)
        {
            leaf.LeafOpened -= RecentLeaf_LeafOpened;
            leaf.LeafWillOpen -= RecentLeaf_LeafWillOpen;
            LauncherViewModelCache?.PurgeViewModel(leaf);
            RecentProjectsLeaves.Leaves.Remove(leaf);
        }
        
        #endregion
    }
}
