using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using NationalInstruments.Composition;
using NationalInstruments.InstrumentStudio.ProductDefinition;
using NationalInstruments.InstrumentStudio.ProductDefinition.Resources;

namespace Tests
{
    /// <summary>The plug-in composed with the shell stand-in, as the program composes them.</summary>
    internal static class Composed
    {
        /// <summary>
        /// Where WPF is absent, a ResourceManager over the plug-in fails on reading its ThemeInfo
        /// attribute, so Strings reads the plug-in's own Strings.resources from a file instead.
        /// </summary>
        [ModuleInitializer]
        internal static void ReadStringsFromFile()
        {
            string baseName = typeof(Strings).FullName, directory = Directory.CreateTempSubdirectory().FullName;
            using (var file = File.Create(Path.Combine(directory, baseName + ".resources")))
            {
                typeof(Strings).Assembly.GetManifestResourceStream(baseName + ".resources").CopyTo(file);
            }

            typeof(Strings).GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, ResourceManager.CreateFileBasedResourceManager(baseName, directory, null));
        }

        public static CompositionHost Host() =>
            new CompositionHost(typeof(AutomationPipe).Assembly, typeof(CompositionHost).Assembly);

        public static T Get<T>(this ICompositionHost host) => host.GetSharedExportedValue<T>();
    }
}
