using System.Collections;
using System.Linq;
using System.Reflection;
using System.Resources;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentStudio.ProductDefinition;
using NationalInstruments.InstrumentStudio.ProductDefinition.Resources;
using NationalInstruments.Shell;
using Xunit;

namespace Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void AboutPageCarriesTheCopyrightAndTheFeatureSet()
        {
            CompositionHost host = Composed.Host();

            var page = (AboutOptionsControlPage)host.Get<UserPreferencesProvider>().CreatePage();

            Assert.Contains("2024", page.AboutOptionsControl.Copyright);
            Assert.Equal(Strings.Copyright, page.AboutOptionsControl.Copyright);
            Assert.Same(host.Get<IApplicationFeatureSet>(), page.FeatureSet);
        }

        [Fact]
        public void EveryStringAndImageTheCodeReadsIsInThePlugin()
        {
            var strings = typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string));
            Assert.All(strings, property => Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), property.Name));

            var assembly = typeof(AutomationPipe).Assembly;
            using var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"));
            var names = reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();
            // The read names are passed as the superset, so every listed name must appear among
            // them, and extra entries are allowed.
            Assert.Subset(names.ToHashSet(), new[]
            {
                Images.ApplicationLogoSource, Images.autogenerateSource, Images.createnewtile_blueSource, Images.createnewtile_whiteSource,
                Images.customizeSource, Images.debugSource, Images.SplashScreenImageSource, Images.systemdiagramSource, Images.WelcomeImageSource,
                "themes/generic.baml", "launchercontrols.baml",
            }.ToHashSet());
        }
    }
}
