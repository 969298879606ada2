/*
 * Status bar content provider that shows the single-document editor. It owns one view model for
 * its whole lifetime. Each CreateContent call builds a new control bound to that shared view
 * model. Activation stores the parent window handle and shows the editor; hiding discards pending
 * edits and hides it.
 */
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// A <see cref="IStatusBarContentProvider"/> which is used to show a <see cref="TaskDocument"/>
    /// containing <see cref="INodeInTopLevelFileModel"/>.
    /// </summary>
    public sealed class SingleDocumentEditorContentProvider : IStatusBarContentProvider
    {
        /// <summary>
        /// Shared by every control CreateContent returns, so state such as the parent window handle
        /// persists across them.
        /// </summary>
        private readonly SingleDocumentEditorDialogBlockItemsControlViewModel _dialogBlockItemsControlViewModel;

        public SingleDocumentEditorContentProvider(ICompositionHost host)
        {
            _dialogBlockItemsControlViewModel = new SingleDocumentEditorDialogBlockItemsControlViewModel(host);
        }

        public bool IsActive { get; private set; }

        public PlatformVisual CreateContent()
        {
            // A new control each time, but all bind to the same view model.
            return new SingleDocumentEditorDialogBlockItemsControl(_dialogBlockItemsControlViewModel);
        }

        public void ActivateContent(string parentWindowHandle)
        {
            _dialogBlockItemsControlViewModel.ActivateControl(parentWindowHandle);
            // Set after activation, so IsActive reflects the last ActivateContent or HideContent
            // call.
            IsActive = true;
        }

        public void HideContent()
        {
            // Passing false finishes editing without saving, the same path the dialog's Cancel
            // command takes.
            _dialogBlockItemsControlViewModel.RemoveDocumentsAndHideControl(false);
            IsActive = false;
        }
    }
}
