using NationalInstruments.Composition;
using NationalInstruments.InstrumentStudio.ProductDefinition;

namespace Tests
{
    /// <summary>The plug-in composed with the shell stand-in, as the program composes them.</summary>
    internal static class Composed
    {
        public static CompositionHost Host() =>
            new CompositionHost(typeof(AutomationPipe).Assembly, typeof(CompositionHost).Assembly);

        public static T Get<T>(this ICompositionHost host) => host.GetSharedExportedValue<T>();
    }
}
