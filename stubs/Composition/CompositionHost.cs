// Stand-in for the shell framework's composition host: a MEF container over the types of the given assemblies.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;

namespace NationalInstruments.Composition
{
    public interface ICompositionHost
    {
        T GetSharedExportedValue<T>();

        T CreateInstance<T>();
    }

    public interface ICompositionHostManager
    {
        IEnumerable<ICompositionHost> Hosts { get; }
    }

    public sealed class CompositionHost : ICompositionHost, ICompositionHostManager
    {
        private readonly TypeCatalog _catalog;
        private readonly CompositionContainer _container;

        public CompositionHost(params Assembly[] assemblies)
        {
            _catalog = new TypeCatalog(assemblies.SelectMany(LoadableTypes).Where(CanCompose));
            _container = new CompositionContainer(_catalog);
            var batch = new CompositionBatch();
            batch.AddExportedValue<ICompositionHost>(this);
            batch.AddExportedValue<ICompositionHostManager>(this);
            _container.Compose(batch);
        }

        public IEnumerable<ICompositionHost> Hosts => new[] { this };

        public T GetSharedExportedValue<T>() => _container.GetExportedValue<T>();

        public T CreateInstance<T>()
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            _container.SatisfyImportsOnce(instance);
            return instance;
        }

        /// <summary>Creates the exports of every part whose metadata holds the value under the key.</summary>
        public IList<object> CreateParts(string metadataKey, string value) =>
            _catalog.Parts.AsEnumerable().Where(part => part.Metadata.TryGetValue(metadataKey, out var v) && Equals(v, value))
                .SelectMany(part => part.ExportDefinitions)
                .Select(export => _container.GetExports(new ContractBasedImportDefinition(export.ContractName, null, null, ImportCardinality.ZeroOrMore, false, false, CreationPolicy.Any)).First().Value)
                .ToList();

        // Where WPF is absent, the types that need it do not load and are left out.
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        }

        private static bool CanCompose(Type type)
        {
            try
            {
                // Reading a part's exports and imports loads the types they name.
                var part = AttributedModelServices.CreatePartDefinition(type, null);
                return part.ExportDefinitions.Any() && part.ImportDefinitions.All(import => import.Constraint != null);
            }
            catch (Exception e) when (e is TypeLoadException || e is System.IO.FileNotFoundException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
