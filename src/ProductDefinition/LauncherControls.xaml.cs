using System.Windows;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Interaction logic for LauncherControls.xaml
    /// </summary>
    public partial class LauncherControls : ResourceDictionary
    {

    }
}
