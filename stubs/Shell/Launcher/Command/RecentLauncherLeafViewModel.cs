// Stand-in for the shell framework's recent project leaf: opening it opens the project.
using System;
using System.IO;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Shell.Event;
using NationalInstruments.Shell.Launcher.Model;

namespace NationalInstruments.Shell.Launcher.Command
{
    public sealed class RecentLauncherLeafViewModel : ILauncherLeafViewModel
    {
        private readonly ILauncherLeafModel _leafModel;

        public RecentLauncherLeafViewModel(ILauncherLeafModel leafModel, ICompositionHost host, RecentProjectsManager recentProjectsManager)
        {
            _leafModel = leafModel;
            OpenLeafCommand = new RelayCommand(async o =>
            {
                LeafWillOpen?.Invoke(this, EventArgs.Empty);
                await host.GetSharedExportedValue<IDocumentManager>().OpenProject(false, leafModel.FilePath, string.Empty, null);
                LeafOpened?.Invoke(this, EventArgs.Empty);
            });
        }

        public event EventHandler LeafWillOpen;

        public event EventHandler LeafOpened;

        public string Name => Path.GetFileNameWithoutExtension(_leafModel.FilePath);

        public ICommand OpenLeafCommand { get; }

        public string DisabledStateInfo => File.Exists(_leafModel.FilePath) ? null : "The file does not exist.";
    }
}
