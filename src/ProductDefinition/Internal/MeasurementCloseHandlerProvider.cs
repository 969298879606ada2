/*
 * Exported through MEF as a document close handler provider, it answers close-handler requests
 * synchronously by wrapping the result of GetCloseHandlers in an already completed task.
 */
using NationalInstruments.Shell;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace NationalInstruments.InstrumentStudio.ProductDefinition.Internal
{
    [Export(typeof(IDocumentCloseHandlerProvider))]
    internal sealed partial class MeasurementCloseHandlerProvider : IDocumentCloseHandlerProvider
    {
        public Task<IEnumerable<ICloseHandler>> GetCloseHandlersAsync(Document document)
        {
            // The as cast yields null for any document that is not a UnifiedTaskDocument, so
            // GetCloseHandlers receives null then.
            return Task.FromResult(GetCloseHandlers(document as UnifiedTaskDocument));
        }
    }
}
