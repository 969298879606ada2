/*
 * Works out the major.minor version string that AutomationPipe appends to its pipe name. It first
 * looks in the local machine registry for an InstrumentStudio entry whose Path matches the
 * directory of the running executable. If no entry matches, or the registry lookup throws an
 * exception the filter accepts, it falls back to the entry assembly's file version attribute, and
 * then to its assembly version.
 */
using System;
using System.ComponentModel.Composition;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using NationalInstruments.Core;
using NationalInstruments.Core.IO;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Concrete implementation of <see cref="IAutomationPipeVersionProvider"/>.
    /// </summary>
    [PartMetadata("RootContainer", Constants.InstrumentStudio)]
    [Export(typeof(IAutomationPipeVersionProvider))]
    public sealed class AutomationPipeVersionProvider : IAutomationPipeVersionProvider
    {
        private const int MinorVersionFieldCount = 2;

        /// <summary>
        /// The key path is opened under HKEY_LOCAL_MACHINE; its subkeys are filtered by the prefix,
        /// and each matching subkey's CurrentVersion child holds the Path and Version values.
        /// </summary>
        private const string NationalInstrumentsRegistryKey = @"SOFTWARE\National Instruments";
        private const string InstrumentStudioRegistryKeyPrefix = "InstrumentStudio";
        private const string CurrentVersionKey = "CurrentVersion";
        private const string PathKey = "Path";
        private const string VersionKey = "Version";

        /// <summary>
        /// Gets the name of the <see cref="NamedPipeClientStream"/> in major.minor format.
        /// </summary>
        public string GetAutomationPipeVersionString()
        {
            string versionString;
            // Registry lookup comes first, so an installed build's registered version overrides
            // whatever the assembly metadata says.
            if (TryGetVersionStringFromRegistryKeys(out versionString))
            {
                return versionString;
            }

            return GetVersionStringFromAssemblyInformation();
        }

        /// <summary>
        /// Tries to retrieve the version string from the registry by finding the key that matches the location of this
        /// executable.
        /// </summary>
        private static bool TryGetVersionStringFromRegistryKeys(out string versionString)
        {
            // This directory is the value each registry Path is compared against.
            string executableDirectory = LongPath.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            try
            {
                // A missing key gives null, so the null-conditional calls below yield an empty
                // sequence and the method returns false.
                using (RegistryKey nationalInstrumentsKey = Registry.LocalMachine.OpenSubKey(NationalInstrumentsRegistryKey))
                {
                    var subkeys = nationalInstrumentsKey?.NIGetSubKeyNames();
                    foreach (var instrumentStudioKey in (subkeys ?? Enumerable.Empty<string>())
                        .Where(subkey => subkey.StartsWith(InstrumentStudioRegistryKeyPrefix)))
                    {
                        // Produces a path such as SOFTWARE\National
                        // Instruments\<subkey>\CurrentVersion, relative to HKLM.
                        var currentVersionKey = LongPath.Combine(NationalInstrumentsRegistryKey, instrumentStudioKey, CurrentVersionKey);
                        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(currentVersionKey))
                        {
                            // A missing subkey or value becomes an empty string, which the next
                            // check skips.
                            var rawVersion = key?.GetValue(VersionKey)?.ToString() ?? string.Empty;
                            var rawPath = key?.GetValue(PathKey)?.ToString() ?? string.Empty;
                            if (string.IsNullOrEmpty(rawVersion) || string.IsNullOrEmpty(rawPath))
                            {
                                continue;
                            }

                            // allow for exactly one trailing character to exist
                            if (LongPath.IsPathInDirectory(rawPath, executableDirectory) && Math.Abs(rawPath.Length - executableDirectory.Length) <= 1)
                            {
                                // Reached only when Path is in the executable's directory and
                                // their lengths differ by at most one, e.g. a trailing separator
                                // (7 vs 6 characters) passes while a deeper folder fails. A
                                // malformed Version value throws here and goes to the catch filter
                                // below.
                                Version version = new Version(rawVersion);
                                versionString = version.ToString(MinorVersionFieldCount);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception e) when (ExceptionHelper.ShouldExceptionBeCaught(e))
            {
                // Fall through to use file version if there's a security error
            }

            // Both the no-match case and a caught exception end here, leaving an empty string for
            // the caller to ignore.
            versionString = string.Empty;
            return false;
        }

        /// <summary>
        /// Attempts to calculate the version string using the file version of the entry assembly.
        /// </summary>
        private static string GetVersionStringFromAssemblyInformation()
        {
            // GetEntryAssembly can return null when the process was not started from a managed
            // executable; an empty version string is returned then.
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null)
            {
                Version version = null;
                var attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
                if (attributes.Length > 0)
                {
                    // The file version attribute wins over the assembly version; Version.Parse
                    // throws if its text is not a valid version.
                    version = Version.Parse(((AssemblyFileVersionAttribute)attributes[0]).Version);
                }
                else
                {
                    version = entryAssembly.GetName().Version;
                }

                return $"{version.Major}.{version.Minor}";
            }
            return string.Empty;
        }
    }
}
