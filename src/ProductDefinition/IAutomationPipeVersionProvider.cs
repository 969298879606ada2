namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Represents an automation pipe version provider.
    /// </summary>
    public interface IAutomationPipeVersionProvider
    {
        /// <summary>
        /// Represents the automation pipe version for an application.
        /// </summary>
        /// <returns>String value that represents the version of the automation pipe.</returns>
        string GetAutomationPipeVersionString();
    }
}
