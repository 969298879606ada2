using NationalInstruments.SourceModel.Mutation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NationalInstruments.InstrumentStudio.ProductDefinition.Mutation
{
    /// <summary>
    /// The InstrumentStudio products currently do not use the project's build specification. Files that have
    /// been added to a project build target will still appear as disabled files and display the following error:
    ///     This file is either not enabled for any targets, or its target isn't compatible with today's targets list.
    /// To mitigate the interim work-around for the build specifications and targets, this mutation will remove
    /// the build specification element and move all files from the Null target into the Default target.
    /// </summary>
    internal sealed class RemoveMocCommonContentFromProjectMutation : ForwardMutation
    {
        private const string PlatformFrameworkNamespace = @"http://www.ni.com/PlatformFramework";

        public RemoveMocCommonContentFromProjectMutation(string version, DateTime dateAdded)
            : base(version, dateAdded)
        {
        }

        public override bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
        {
            // This mutation never introduces new namespaces.
            addedNamespaces = null;
            var mutationOccurred = false;

            if (!MutationHelpers.IsProjectFile(rootElement))
            {
                // Anything that is not a project file is left unchanged and reported as not
                // mutated.
                return mutationOccurred;
            }

            XElement defaultTargetEnvoy = null;
            Dictionary<string, XElement> filesByStoragePath = null;
            // ToList takes a snapshot first, because removing elements while still walking the
            // Descendants sequence would disturb the enumeration.
            var nameScopingEnvoysToRemove = rootElement.Descendants(XName.Get("NameScopingEnvoy", PlatformFrameworkNamespace)).ToList();
            // Without a default target the NullTarget's files have nowhere to go, so it is kept.
            var hasDefaultTarget = nameScopingEnvoysToRemove.Any(envoy => envoy.Attribute("ModelDefinitionType")?.Value == @"DefaultTarget");
            foreach (var envoy in nameScopingEnvoysToRemove)
            {
                var scope = envoy.Attribute("ModelDefinitionType")?.Value;
                if (scope == @"BuildSpecification")
                {
                    envoy.Remove();
                    mutationOccurred = true;
                }
                else if (scope == @"NullTarget" && hasDefaultTarget)
                {
                    foreach (var child in envoy.Elements())
                    {
                        if (IsFileEnvoy(child))
                        {
                            filesByStoragePath ??= new Dictionary<string, XElement>();
                            // If two file envoys share a StoragePath, the later one replaces the
                            // earlier, so each path is moved only once.
                            filesByStoragePath[child.Attribute("StoragePath").Value] = child;
                        }
                    }

                    // The NullTarget is removed even when it held no file envoys, and that still
                    // counts as a change.
                    envoy.Remove();
                    mutationOccurred = true;
                }
                else if (scope == @"DefaultTarget")
                {
                    defaultTargetEnvoy = envoy;
                }
            }

            // Stays null unless some NullTarget held a FileReference or SourceFileReference and a
            // default target exists, so otherwise the default target is never touched.
            if (filesByStoragePath is not null)
            {
                MoveFilesToDefaultTargetIfNotPresent(defaultTargetEnvoy, filesByStoragePath);
            }

            return mutationOccurred;
        }

        private static bool IsFileEnvoy(XElement element)
        {
            return element.Name == XName.Get(@"FileReference", PlatformFrameworkNamespace)
                || element.Name == XName.Get(@"SourceFileReference", PlatformFrameworkNamespace);
        }

        private static void MoveFilesToDefaultTargetIfNotPresent(XElement defaultTarget, Dictionary<string, XElement> filesByStoragePath)
        {
            var existingStoragePaths = new HashSet<string>();
            foreach (var child in defaultTarget.Elements())
            {
                if (IsFileEnvoy(child))
                {
                    existingStoragePaths.Add(child.Attribute("StoragePath").Value);
                }
            }

            foreach (var (storagePath, fileEnvoy) in filesByStoragePath)
            {
                // HashSet.Add returns false for a path that is already present, so files already
                // in the default target are not added a second time.
                if (existingStoragePaths.Add(storagePath))
                {
                    // The envoy still belongs to the detached NullTarget. In LINQ to XML, adding
                    // an element that already has a parent adds a copy.
                    defaultTarget.Add(fileEnvoy);
                }
            }
        }
    }
}
