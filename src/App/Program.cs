using System;

namespace NationalInstruments.InstrumentStudio
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
        }
    }
}
