/*
 * Declares paired start and stop operations for usage tracking, with no arguments or results.
 */
namespace NationalInstruments.InstrumentStudio.Internal
{
    internal interface IUsageTracker
    {
        void StartTracking();

        void StopTracking();
    }
}
