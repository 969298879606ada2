/*
 * Runs the automation commands for the shell: ExecuteCommandAsync joins the pieces the pipe split
 * apart back into one argument, checks it, and dispatches on the command name to the document
 * manager, the open measurement documents or the single-document editor window. Commands with
 * several fields split the argument at commas, and Required, Split and RelinkAsync throw
 * ArgumentException when a needed field is missing or empty. The document manager is fetched from
 * the host on each use, and window work is marshalled onto the WPF dispatcher.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.InstrumentStudio.ProductDefinition.Internal;
using NationalInstruments.Shell;
using NationalInstruments.SystemDesigner;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Concrete implementation of <see cref="IAutomationExecutor"/>: runs the commands that
    /// <see cref="AutomationCommands"/> documents through the shell.
    /// </summary>
    [PartMetadata("RootContainer", Constants.InstrumentStudio)]
    [Export(typeof(IAutomationExecutor))]
    public sealed class AutomationExecutor : IAutomationExecutor
    {
        /// <summary>
        /// Separates the fields of the editor commands after the pieces are joined, so no field of
        /// those commands can itself hold a comma.
        /// </summary>
        private const string ArgumentDelimiter = ",";
        /// <summary>
        /// A relink resource that begins with "device" and the relink delimiter names a simulated
        /// device, whose name is whatever follows.
        /// </summary>
        private const string RelinkDevicePrefix = "device" + AutomationCommands.RelinkDeviceDelimiter;

        private readonly ICompositionHost _host;

        [ImportingConstructor]
        public AutomationExecutor(ICompositionHost host)
        {
            _host = host;
        }

        private IDocumentManager DocumentManager => _host.GetSharedExportedValue<IDocumentManager>();

        private UnifiedTaskDocument[] MeasurementDocuments => DocumentManager.OpenDocuments.OfType<UnifiedTaskDocument>().ToArray();

        /// <inheritdoc/>
        public async Task ExecuteCommandAsync(string command, string[] additionalArgs)
        {
            // The pipe splits the line at every delimiter, so a path such as C:/a.uit arrives in
            // pieces and is joined again here.
            string argument = string.Join(AutomationCommands.CommandDelimiter, additionalArgs);
            string[] arguments;
            // Command names are matched exactly, case included; any other name falls through to
            // default.
            switch (command)
            {
                case AutomationCommands.OpenKey:
                case AutomationCommands.OpenForEditKey:
                    await DocumentManager.OpenDocumentAsync(Required(command, argument), command == AutomationCommands.OpenForEditKey);
                    break;
                case AutomationCommands.CloseKey:
                    string path = Required(command, argument);
                    // Only the first open document whose path equals the argument, ignoring case,
                    // is closed; the path is not normalised, so it must match as the manager
                    // stores it.
                    var document = DocumentManager.OpenDocuments.FirstOrDefault(d => string.Equals(d.FilePath, path, StringComparison.OrdinalIgnoreCase))
                        ?? throw new InvalidOperationException($"The document '{path}' is not open.");
                    await DocumentManager.CloseDocumentAsync(document);
                    break;
                case AutomationCommands.StartKey:
                    // Starts every open measurement at once and completes when all have started;
                    // with none open it completes at once.
                    await Task.WhenAll(MeasurementDocuments.Select(d => d.StartAcquisitionAsync()));
                    break;
                case AutomationCommands.StopKey:
                    await Task.WhenAll(MeasurementDocuments.Select(d => d.StopAcquisitionAsync()));
                    break;
                case AutomationCommands.CaptureKey:
                    // Only the first acquiring measurement, in the manager's OpenDocuments order,
                    // captures to the file the argument names.
                    var acquiring = MeasurementDocuments.FirstOrDefault(d => d.IsAcquiring)
                        ?? throw new InvalidOperationException("No measurement is acquiring.");
                    await acquiring.CaptureAsync(Required(command, argument));
                    break;
                case AutomationCommands.ExitKey:
                    ExitApplication();
                    break;
                case AutomationCommands.OpenProjectKey:
                    await DocumentManager.OpenProject(false, Required(command, argument), string.Empty, null);
                    break;
                case AutomationCommands.CloseProjectKey:
                    DocumentManager.CloseProject();
                    break;
                case AutomationCommands.CreateProjectlessKey:
                    await DocumentManager.CreateProjectAsync(new ProjectCreateInfo());
                    break;
                case AutomationCommands.RelinkKey:
                    // Gets the raw pieces rather than the joined argument, because the last two
                    // pieces must be told apart from a model path that may itself have been split.
                    await RelinkAsync(additionalArgs);
                    break;
                case AutomationCommands.LoadTestStandConfigurationFileKey:
                    await EditConfigurationFileAsync(Required(command, argument), null, null);
                    break;
                case AutomationCommands.CreateSingleDocumentModalEditorKey:
                    // id, editor, minimum docked width, then the devices.
                    arguments = Split(command, argument, 3);
                    // Example: "7,Scope,300,Dev1,Dev2" gives id 7, editor Scope and devices Dev1
                    // and Dev2; the width field must be non-empty but is not passed on here.
                    await ShellUtilities.CreateAndEditUnifiedTaskDocumentAsync(_host, arguments[1], arguments.Skip(3), UnifiedTaskLayoutCreationMode.UseConfiguredLayout);
                    InitializeEditorWindow(arguments[0]);
                    break;
                case AutomationCommands.EditMeasConfigFileKey:
                    // id, file path, resource URI, data-flow override.
                    arguments = Split(command, argument, 4);
                    // Example: "12,C:/m.uit,res,over" opens C:/m.uit for editing bound to resource
                    // res and override over; all four fields are required, so an empty override
                    // fails Split.
                    await EditConfigurationFileAsync(arguments[1], arguments[2], arguments[3]);
                    InitializeEditorWindow(arguments[0]);
                    break;
                case AutomationCommands.CleanupSingleDocumentModalEditorKey:
                    // The argument is only checked for presence; its value plays no part in
                    // closing the window.
                    Required(command, argument);
                    CloseEditorWindow();
                    break;
                case AutomationCommands.AddToProjectKey:
                case AutomationCommands.BringToFrontKey:
                    // These known commands throw NotSupportedException while unknown names throw
                    // ArgumentException, so a caller can tell the two cases apart.
                    throw new NotSupportedException($"The automation command '{command}' is not supported.");
                default:
                    throw new ArgumentException($"Unknown automation command '{command}'.");
            }
        }

        private static string Required(string command, string argument)
        {
            return string.IsNullOrEmpty(argument) ? throw MissingArgument(command) : argument;
        }

        private static string[] Split(string command, string argument, int requiredCount)
        {
            string[] arguments = argument.Split(ArgumentDelimiter);
            // Only the first requiredCount fields must be non-empty and extra fields pass
            // unchecked: with 3 required, "a,,c" and "a,b" throw, while "a,b,c,," is returned with
            // all five entries.
            return arguments.Length < requiredCount || arguments.Take(requiredCount).Any(string.IsNullOrEmpty) ? throw MissingArgument(command) : arguments;
        }

        private static ArgumentException MissingArgument(string command)
        {
            return new ArgumentException($"The automation command '{command}' is missing an argument.");
        }

        /// <summary>
        /// The last two pieces are the device group and the resource, or "device=>" and a simulated
        /// device; the pieces before them are the instrument model's path.
        /// </summary>
        private async Task RelinkAsync(string[] pieces)
        {
            // Needs at least one path piece plus a group and a resource: pieces [a, b, G, R] give
            // path a and b joined by the command delimiter, group G and resource R, while ["", G,
            // R] passes here but fails Required below.
            if (pieces.Length < 3 || pieces.Skip(pieces.Length - 2).Any(string.IsNullOrEmpty))
            {
                throw MissingArgument(AutomationCommands.RelinkKey);
            }

            string modelPath = Required(AutomationCommands.RelinkKey, string.Join(AutomationCommands.CommandDelimiter, pieces.Take(pieces.Length - 2)));
            string deviceGroup = pieces[pieces.Length - 2], resource = pieces[pieces.Length - 1];
            var model = await DocumentManager.OpenDocumentAsync(modelPath, false) as InstrumentModelDocument
                ?? throw new InvalidOperationException($"'{modelPath}' is not an instrument model.");
            // Ordinal comparison, so the prefix must match in case; a resource without it is
            // linked as a real resource name.
            if (resource.StartsWith(RelinkDevicePrefix, StringComparison.Ordinal))
            {
                model.LinkDeviceGroupToSimulatedDevice(deviceGroup, resource.Substring(RelinkDevicePrefix.Length));
            }
            else
            {
                model.LinkDeviceGroupToResource(deviceGroup, resource);
            }
        }

        /// <summary>
        /// Opens the configuration file as a unified task document edited for the outside caller,
        /// until <see cref="UnifiedTaskDocument.FinishEditingTestStandConfigurationFile"/> ends it.
        /// </summary>
        private async Task EditConfigurationFileAsync(string filePath, string resourceUri, string dataFlowOverride)
        {
            var document = await DocumentManager.OpenDocumentAsync(filePath, true) as UnifiedTaskDocument
                ?? throw new InvalidOperationException($"'{filePath}' is not a measurement configuration file.");
            // Binds the document to the resource and override; both are null when the
            // LoadTestStandConfigurationFile command gets here.
            document.EditTestStandConfigurationFile(resourceUri, dataFlowOverride);
        }

        // The window steps run on the WPF dispatcher, in methods of their own, so that the other
        // commands never touch WPF.
        private void InitializeEditorWindow(string id)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var featureSet = _host.GetSharedExportedValue<IApplicationFeatureSet>();
                // Registers the content provider only the first time, so later editor commands do
                // not add a second one.
                if (!featureSet.QueryService<SingleDocumentEditorContentProvider>().Any())
                {
                    featureSet.AddService(new SingleDocumentEditorContentProvider(_host));
                }

                // The id is the caller's window handle when it is a number, and the editor's title.
                SingleDocumentEditorUtility.InitializeEditorWindow(_host, id, id);
            });
        }

        private void CloseEditorWindow()
        {
            Application.Current.Dispatcher.Invoke(() => SingleDocumentEditorUtility.CloseEditorWindow(_host));
        }

        private static void ExitApplication()
        {
            // BeginInvoke only queues Shutdown and returns, so the exit command completes before
            // the message loop ends.
            Application.Current.Dispatcher.BeginInvoke(new Action(Application.Current.Shutdown));
        }
    }
}
