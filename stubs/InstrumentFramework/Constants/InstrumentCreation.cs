// Stand-in for the shell framework's instrument creation constants.
using System.Collections.Generic;

namespace NationalInstruments.InstrumentFramework.Constants
{
    public static class InstrumentCreation
    {
        public static readonly IEnumerable<string> NoSelectedDevices = new string[0];
    }
}
