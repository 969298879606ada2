using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.Shell;

namespace NationalInstruments.InstrumentStudio.ProductDefinition.Internal
{
    internal sealed partial class MeasurementCloseHandlerProvider
    {
        /// <summary>
        /// A unified task document gets one handler that stops its running acquisition before it
        /// closes; any other document (null here) gets none.
        /// </summary>
        private static IEnumerable<ICloseHandler> GetCloseHandlers(UnifiedTaskDocument document)
        {
            return document is null ? Enumerable.Empty<ICloseHandler>() : new[] { new StopAcquisitionCloseHandler(document) };
        }

        private sealed class StopAcquisitionCloseHandler : ICloseHandler
        {
            private readonly UnifiedTaskDocument _document;

            public StopAcquisitionCloseHandler(UnifiedTaskDocument document)
            {
                _document = document;
            }

            public Task OnClosingAsync()
            {
                return _document.IsAcquiring ? _document.StopAcquisitionAsync() : Task.CompletedTask;
            }
        }
    }
}
