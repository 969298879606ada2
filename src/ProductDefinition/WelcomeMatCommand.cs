using System.Windows.Input;
using NationalInstruments.InstrumentFramework;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Model for each Welcome mat command entry
    /// </summary>
    internal sealed class WelcomeMatCommand : BaseViewModel
    {
        /// <summary>
        /// Text shown as the title of the command tile. The Description, ImageSource and Command
        /// below are also set once, when the list is built.
        /// </summary>
        public string Header { get; set; }

        public string Description { get; set; }

        public string ImageSource { get; set; }

        public ICommand Command { get; set; }
    }
}
