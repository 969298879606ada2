// Stand-in for the shell framework's launcher leaf view model.
using System.Windows.Input;

namespace NationalInstruments.Shell.Event
{
    public interface ILauncherLeafViewModel
    {
        ICommand OpenLeafCommand { get; }

        /// <summary>Why the leaf cannot open, or null when it can.</summary>
        string DisabledStateInfo { get; }
    }
}
