/*
 * View model for the single-document editor dialog. Its Save command waits up to one second for
 * open UnifiedTaskDocuments to finish pending updates and queries, then finishes editing with
 * saving. Cancel finishes editing without saving. Either path hides the editor window through the
 * parent window handle that ActivateControl stored, so ActivateControl is expected to run before
 * either command.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// This listener provides a mechanism to surface a <see cref="UnifiedTaskDocument"/>
    /// in a UI block on the screen. This enables renaming or deleting elements in InstrumentStudio
    /// and affecting the <see cref="UnifiedTaskDocument"/>.
    /// </summary>
    public sealed class SingleDocumentEditorDialogBlockItemsControlViewModel : BaseViewModel
    {
        private readonly ICompositionHost _host;
        private readonly RelayCommand _saveCommand;
        private readonly RelayCommand _cancelCommand;
        /// <summary>
        /// Set by ActivateControl and used when hiding the editor window; it stays null until then.
        /// </summary>
        private string _parentWindowHandle;

        public SingleDocumentEditorDialogBlockItemsControlViewModel(ICompositionHost host)
        {
            _host = host;
            // Starts hidden and raises the change notification so a bound view begins hidden.
            SetControlVisibility(false);
            _saveCommand = new RelayCommand(o =>
            {
                // Fire-and-forget: the command returns at once, before saving and hiding take
                // place.
                ExecuteSaveCommandAsync();
            });
            _cancelCommand = new RelayCommand(o => RemoveDocumentsAndHideControl(false));
        }

        public Visibility ControlVisibility { get; private set; }

        public ICommand SaveCommand => _saveCommand;

        public ICommand CancelCommand => _cancelCommand;

        public async void ExecuteSaveCommandAsync()
        {
            // Saving waits here first, so documents commit their latest edits before they are
            // finished.
            await WaitForPendingUpdatesAndQueriesAsync();
            RemoveDocumentsAndHideControl(true);
        }

        private Task WaitForPendingUpdatesAndQueriesAsync()
        {
            var documentManager = _host.GetSharedExportedValue<IDocumentManager>();
            var openedFileDocuments = documentManager.OpenDocuments.OfType<UnifiedTaskDocument>();

            // Stop waiting if it takes more than 1 second
            var tokenSource = new System.Threading.CancellationTokenSource(1000);
            // Waits run in parallel, and the combined task completes when every document's task
            // has completed.
            return Task.WhenAll(openedFileDocuments.Select(document =>
                document.WaitForPendingUpdatesAndQueriesAsync(tokenSource.Token)).ToArray());
        }

        public void RemoveDocumentsAndHideControl(bool saveDocuments)
        {
            // Make a copy of the enumerable to avoid threading exceptions
            foreach (var document in _host.GetSharedExportedValue<IDocumentManager>().OpenDocuments.OfType<UnifiedTaskDocument>().ToList())
            {
                // true saves the document's edits; false discards them.
                document.FinishEditingTestStandConfigurationFile(saveDocuments);
            }
            // Uses the handle stored by the most recent ActivateControl call.
            SingleDocumentEditorUtility.SetEditorWindowVisibility(_host, _parentWindowHandle, false);
        }

        public void ActivateControl(string parentWindowHandle)
        {
            SetControlVisibility(true);
            _parentWindowHandle = parentWindowHandle;
        }

        private void SetControlVisibility(bool visible)
        {
            // Hidden rather than Collapsed, so the control keeps its layout space while invisible.
            ControlVisibility = visible ? Visibility.Visible : Visibility.Hidden;
            NotifyPropertyChanged(nameof(ControlVisibility));
        }
    }
}
