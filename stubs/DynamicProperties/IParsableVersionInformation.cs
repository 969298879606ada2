// Stand-in for the shell framework's version information.
namespace NationalInstruments.DynamicProperties
{
    public interface IParsableVersionInformation
    {
    }
}
