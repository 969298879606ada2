/*
 * Composes the host and checks document closing: an acquiring unified task document must be
 * stopped and removed by closing it through the document manager, and a plain Document gets no
 * close handlers.
 */
using System.IO;
using System.Threading.Tasks;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.Shell;
using Xunit;

namespace Tests
{
    public class MeasurementCloseHandlerProviderTests
    {
        [Fact]
        public async Task ClosingAnAcquiringUnifiedTaskDocumentStopsItFirst()
        {
            var documents = Composed.Host().Get<IDocumentManager>();
            var document = (UnifiedTaskDocument)await documents.OpenDocumentAsync(Path.Combine(Path.GetTempPath(), "measurement.uit"), false);
            await document.StartAcquisitionAsync();

            await documents.CloseDocumentAsync(document);

            // Both asserts must hold after one close call: acquisition has stopped, and the open
            // document list is empty.
            Assert.False(document.IsAcquiring);
            Assert.Empty(documents.OpenDocuments);
        }

        [Fact]
        public async Task OtherDocumentsHaveNoCloseHandler()
        {
            var provider = Composed.Host().Get<IDocumentCloseHandlerProvider>();

            Assert.Empty(await provider.GetCloseHandlersAsync(new Document()));
        }
    }
}
