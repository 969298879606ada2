// Stand-in for the shell framework's launcher models and the recent projects list.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Threading;

namespace NationalInstruments.Shell.Launcher.Model
{
    public class CompositeLauncherPageModel
    {
    }

    public interface ILauncherLeafModel
    {
        string FilePath { get; }
    }

    public class LauncherProjectEntry : ILauncherLeafModel
    {
        public LauncherProjectEntry(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }

    public sealed class RecentProjectEntry : LauncherProjectEntry
    {
        public RecentProjectEntry(string filePath)
            : base(filePath)
        {
        }
    }

    [Export]
    public sealed class RecentProjectsManager
    {
        public ObservableCollection<string> RecentFiles { get; } = new ObservableCollection<string>();

        /// <summary>Puts the file first, moving it there when it is already listed.</summary>
        public void AddRecentFile(string filePath)
        {
            int index = RecentFiles.IndexOf(filePath);
            if (index < 0)
            {
                RecentFiles.Insert(0, filePath);
            }
            else if (index > 0)
            {
                RecentFiles.Move(index, 0);
            }
        }
    }

    /// <summary>Leaves for the recent projects, following every change of the recent files list on the thread that created them.</summary>
    [Export]
    public sealed class RecentFilesPage
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        [ImportingConstructor]
        public RecentFilesPage(RecentProjectsManager recentProjectsManager)
        {
            RecentProjectsManager = recentProjectsManager;
            Leaves = new ObservableCollection<ILauncherLeafModel>(recentProjectsManager.RecentFiles.Select(path => new RecentProjectEntry(path)));
            recentProjectsManager.RecentFiles.CollectionChanged += OnRecentFilesChanged;
        }

        public RecentProjectsManager RecentProjectsManager { get; }

        public ObservableCollection<ILauncherLeafModel> Leaves { get; }

        private void OnRecentFilesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _dispatcher.Invoke(() => FollowRecentFiles(e));
        }

        private void FollowRecentFiles(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    Leaves.Insert(e.NewStartingIndex, new RecentProjectEntry((string)e.NewItems[0]));
                    break;
                case NotifyCollectionChangedAction.Move:
                    Leaves.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    Leaves.RemoveAt(e.OldStartingIndex);
                    break;
                default:
                    Leaves.Clear();
                    foreach (var path in RecentProjectsManager.RecentFiles)
                    {
                        Leaves.Add(new RecentProjectEntry(path));
                    }

                    break;
            }
        }
    }
}
