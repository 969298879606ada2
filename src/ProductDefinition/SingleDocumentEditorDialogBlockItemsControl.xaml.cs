using System.Windows.Controls;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// A user control which is used to wrap a <see cref="TaskDocumentView"/> within a
    /// <see cref="DialogContainer.Content"/>. A user control is required because the
    /// <see cref="DialogContainer"/> type does not allow for multiple children.
    /// </summary>
    public partial class SingleDocumentEditorDialogBlockItemsControl : UserControl
    {
        public SingleDocumentEditorDialogBlockItemsControl(
            SingleDocumentEditorDialogBlockItemsControlViewModel dialogBlockItemsControlViewModel)
        {
            // The DataContext is set before InitializeComponent so bindings in the markup resolve
            // against the view model when first applied.
            DataContext = dialogBlockItemsControlViewModel;
            InitializeComponent();
        }
    }
}
