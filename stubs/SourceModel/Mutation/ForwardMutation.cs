// Stand-in for the shell framework's forward mutations.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace NationalInstruments.SourceModel.Mutation
{
    /// <summary>A change to a file's XML, applied when a file of an older version is loaded.</summary>
    public abstract class ForwardMutation
    {
        protected ForwardMutation(string version, DateTime dateAdded)
        {
            Version = version;
            DateAdded = dateAdded;
        }

        public string Version { get; }

        public DateTime DateAdded { get; }

        public abstract bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces);
    }

    public static class MutationHelpers
    {
        public static readonly XName ProjectElementName = XName.Get("Project", "http://www.ni.com/PlatformFramework");

        public static bool IsProjectFile(XElement rootElement) => rootElement.Name == ProjectElementName;
    }
}
