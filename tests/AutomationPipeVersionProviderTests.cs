/*
 * Checks that, with no registry entry arranged, the composed host's automation pipe version string
 * is the entry assembly's file version cut to major and minor.
 */
using System;
using System.Reflection;
using NationalInstruments.InstrumentStudio.ProductDefinition;
using Xunit;

namespace Tests
{
    public class AutomationPipeVersionProviderTests
    {
        [Fact]
        public void WithoutRegistryEntryTheVersionIsMajorMinorOfTheEntryAssemblyFileVersion()
        {
            var fileVersion = Version.Parse(Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>().Version);

            string version = Composed.Host().Get<IAutomationPipeVersionProvider>().GetAutomationPipeVersionString();

            Assert.Equal($"{fileVersion.Major}.{fileVersion.Minor}", version);
        }
    }
}
