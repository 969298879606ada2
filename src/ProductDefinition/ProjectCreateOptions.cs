namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Options used when a project is created.
    /// </summary>
    public sealed class ProjectCreateOptions
    {
        /// <summary>
        /// Immutable options chosen when a project is created.
        /// </summary>
        public ProjectCreateOptions(bool hideProjectPane)
        {
            HideProjectPane = hideProjectPane;
        }

        public bool HideProjectPane { get; }
    }
}
