/*
 * Starts the desktop application: it builds a composition host, creates the root container's
 * parts, gives the main window the launcher's default page, opens a measurement for each device
 * named on the command line, and shows the window unless the single-document editor switch is
 * present, then runs the WPF message loop until shutdown.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentStudio.ProductDefinition;
using NationalInstruments.Internal;
using NationalInstruments.Restricted.Shell;
using NationalInstruments.Shell;
using NationalInstruments.Shell.Launcher;
using NationalInstruments.SystemDesigner;
using CommandLineArguments = NationalInstruments.InstrumentStudio.Internal.CommandLineArguments;

[assembly: AssemblyVersion(NIAssemblyInfo.Version)]
[assembly: AssemblyFileVersion(NIAssemblyInfo.FileVersion)]
[assembly: AssemblyInformationalVersion(NIAssemblyInfo.ReadableFileVersion)]

namespace NationalInstruments.InstrumentStudio
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var application = new Application();
            var host = new CompositionHost(typeof(AutomationPipe).Assembly, typeof(CompositionHost).Assembly);
            // The root container parts, among them the automation pipe, which starts listening.
            host.CreateParts("RootContainer", Constants.InstrumentStudio);

            var window = new StudioWindowWindow(host);
            window.StudioWindow.Page = host.CreateInstance<LauncherViewModel>().CreateDefaultPage();
            application.MainWindow = window;

            // The OpenDevice prefix is matched in any case and cut off by its length, so the rest
            // of the argument is the device name; each such argument gets a document of its own.
            foreach (string argument in args.Where(a => a.StartsWith(CommandLineArguments.OpenDevice, StringComparison.OrdinalIgnoreCase)))
            {
                // Not awaited, so Main goes on to show the window and run the loop while the
                // documents open.
                ShellUtilities.CreateAndEditUnifiedTaskDocumentAsync(host,
                    "NationalInstruments.InstrumentFramework.Document.SourceModel.UnifiedTask",
                    new[] { argument.Substring(CommandLineArguments.OpenDevice.Length) },
                    UnifiedTaskLayoutCreationMode.TaskiView)
                    .IgnoreAwait();
            }

            // The single-document editor stays hidden until the automation commands show it.
            if (!args.Contains(CommandLineArguments.CommandPrefix + CommandLineArguments.SingleDocumentEditor, StringComparer.OrdinalIgnoreCase))
            {
                window.Show();
            }

            application.Run();
        }
    }
}
