using System.Threading.Tasks;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Provides access to run commands within the application.
    /// </summary>
    public interface IAutomationExecutor
    {
        /// <summary>
        /// Run a command within the application.
        /// </summary>
        /// <param name="command">
        /// Specific command to run from the application. See the
        /// <see cref="AutomationCommands"/> class for more information.
        /// </param>
        /// <param name="additionalArgs">Array of additional arguments used for the given command.</param>
        Task ExecuteCommandAsync(string command, string[] additionalArgs);
    }
}
