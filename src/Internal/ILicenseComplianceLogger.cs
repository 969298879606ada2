/*
 * Declares one method that records a license-compliance key and value along with a key identifier.
 */
namespace NationalInstruments.InstrumentStudio.Internal
{
    internal interface ILicenseComplianceLogger
    {
        void LogLicenceComplianceData(string key, string value, string keyUid);
    }
}
