/*
 * Drives the automation executor with '/'-separated command lines and checks what results through
 * the document manager's open documents and active project. Run splits each line and hands it to
 * the executor taken from a host built by Composed.Host(). Documents are opened by the stub
 * DocumentManager, which picks the document class by file extension, and project files pass
 * through every imported ForwardMutation. Because xUnit builds a new instance of the class for
 * each test, each test gets its own host and its own new temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.InstrumentFramework.Document.SourceModel;
using NationalInstruments.InstrumentStudio.ProductDefinition;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel.Mutation;
using NationalInstruments.SystemManagement;
using Xunit;

namespace Tests
{
    public class AutomationExecutorTests
    {
        /// <summary>
        /// This is the same namespace as MutationHelpers.ProjectElementName, so a "Project" root
        /// built with it counts as a project file.
        /// </summary>
        private static readonly XNamespace PlatformFramework = "http://www.ni.com/PlatformFramework";

        private readonly CompositionHost _host = Composed.Host();
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        private IDocumentManager Documents => _host.Get<IDocumentManager>();

        [Fact]
        public async Task OpenAndCloseAPathHoldingSlashesRunsTheCloseHandlers()
        {
            string path = Path.Combine(_folder, "measurement.uit");
            // Where the path has '/' separators, it reaches the executor as several pieces, yet
            // the assertion below requires FilePath to equal the whole path.
            await Run("open/" + path);
            var document = Assert.IsType<UnifiedTaskDocument>(Assert.Single(Documents.OpenDocuments));
            Assert.Equal(path, document.FilePath);
            // Plain "open" passes forEdit false, and the manager only ORs forEdit into
            // IsOpenForEdit, so the flag stays false.
            Assert.False(document.IsOpenForEdit);
            await Run("start");

            // CloseDocumentAsync runs every close handler before it removes the document, and the
            // IsAcquiring check below relies on those handlers having stopped the acquisition
            // started above.
            await Run("close/" + path);

            Assert.Empty(Documents.OpenDocuments);
            Assert.False(document.IsAcquiring);
            // The document is no longer listed, so a second close of the same path must fail with
            // a message that names the path.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => Run("close/" + path));
            Assert.Contains(path, error.Message);
        }

        [Fact]
        public async Task StartCaptureAndStopTheOpenMeasurements()
        {
            await Run("openforedit/" + Path.Combine(_folder, "measurement.uit"));
            var document = (UnifiedTaskDocument)Documents.OpenDocuments.Single();
            // The device is added before start so the capture has a device to write, and the file
            // check expects its text to begin with "PXI1Slot2,".
            document.Devices.Add("PXI1Slot2");
            string capture = Path.Combine(_folder, "capture.csv");

            await Run("start");
            await Run("capture/" + capture);
            await Run("stop");

            Assert.True(document.IsOpenForEdit);
            Assert.False(document.IsAcquiring);
            Assert.StartsWith("PXI1Slot2,", File.ReadAllText(capture));
            // After stop, capture must fail.
            await Assert.ThrowsAnyAsync<Exception>(() => Run("capture/" + capture));
        }

        [Fact]
        public async Task OpenProjectAppliesTheMutationAndCloseProjectClosesIt()
        {
            string path = Path.Combine(_folder, "bench.project");
            // The file holds three envoys: BuildSpecification, NullTarget holding a.uit, and an
            // empty DefaultTarget. After the mutation, only DefaultTarget should remain, holding
            // a.uit.
            new XElement(
                PlatformFramework + "Project",
                Envoy("BuildSpecification"),
                Envoy("NullTarget", FileEnvoy("a.uit")),
                Envoy("DefaultTarget")).Save(path);

            // OpenProject applies each imported mutation to the loaded XML before it builds the
            // Project, so ActiveProject.Root shows the mutated tree.
            await Run("openproject/" + path);

            var envoys = Documents.ActiveProject.Root.Elements().ToList();
            Assert.Equal("DefaultTarget", (string)Assert.Single(envoys).Attribute("ModelDefinitionType"));
            Assert.Equal("a.uit", (string)Assert.Single(envoys[0].Elements()).Attribute("StoragePath"));
            await Run("closeproject");
            Assert.Null(Documents.ActiveProject);
        }

        [Fact]
        public async Task CreateProjectlessRunsTheCreationParticipants()
        {
            // The stub returns the stored task for a machine name and a completed task otherwise,
            // so this unfinished task holds back anything that awaits the first discovery of
            // localhost.
            var discovery = new TaskCompletionSource();
            ((DiscoveryManager)_host.Get<IDiscoveryManager>()).FirstDiscoveries["localhost"] = discovery.Task;

            var creation = Run("createprojectless");
            // The delay only shows that creation had not finished after 100 ms.
            await Task.Delay(100);
            Assert.False(creation.IsCompleted);
            discovery.SetResult();
            await creation;

            Assert.NotNull(Documents.ActiveProject);
        }

        [Fact]
        public async Task RelinkLinksTheDeviceGroupToAResourceOrASimulatedDevice()
        {
            string path = Path.Combine(_folder, "bench.instrumentmodel");

            // The file does not exist; the .instrumentmodel extension makes the manager create an
            // InstrumentModelDocument. The arguments are the path, the device group and the
            // resource.
            await Run($"relink/{path}/Scope/PXI1Slot2");
            var model = (InstrumentModelDocument)Documents.OpenDocuments.Single();
            Assert.Equal("PXI1Slot2", model.LinkedResources["Scope"]);

            // The manager finds the already open document by its path, so this is the same model.
            // A "device=>" value must link a simulated device and drop Scope's resource link.
            await Run($"relink/{path}/Scope/device=>Simulated Scope");
            Assert.Equal("Simulated Scope", model.LinkedSimulatedDevices["Scope"]);
            Assert.Empty(model.LinkedResources);
        }

        [Fact]
        public async Task LoadInStudioTaskEditsTheConfigurationFileForTheCaller()
        {
            await Run("loadinstudiotask/" + Path.Combine(_folder, "configuration.uit"));

            var document = (UnifiedTaskDocument)Documents.OpenDocuments.Single();
            Assert.True(document.IsEditingTestStandConfigurationFile);
            // Passing true must write the file and close the document.
            document.FinishEditingTestStandConfigurationFile(true);
            Assert.True(File.Exists(document.FilePath));
            Assert.Empty(Documents.OpenDocuments);
        }

        /// <summary>
        /// The cases are an unknown command, two unsupported ones, "open" with no argument (an
        /// empty argument array), relink with two of its three arguments, and editmeasconfig with
        /// one comma-separated argument.
        /// </summary>
        [Theory]
        [InlineData("frobnicate/a", "frobnicate")]
        [InlineData("addtoproject/a.uit", "not supported")]
        [InlineData("bringtofront/a", "not supported")]
        [InlineData("open", "open")]
        [InlineData("relink/a.instrumentmodel/Scope", "relink")]
        [InlineData("editmeasconfig/id,a.uit,resource", "editmeasconfig")]
        public async Task FailuresSayWhatWentWrong(string line, string expected)
        {
            var error = await Assert.ThrowsAnyAsync<Exception>(() => Run(line));

            Assert.Contains(expected, error.Message);
        }

        [Fact]
        public void TheMutationLeavesOtherFilesAloneAddsNoFileTwiceAndLosesNone()
        {
            var mutation = _host.Get<ForwardMutation>();
            var other = new XElement("Other", Envoy("BuildSpecification"));
            var project = new XElement(PlatformFramework + "Project", Envoy("NullTarget", FileEnvoy("a.uit"), FileEnvoy("b.uit")), Envoy("DefaultTarget", FileEnvoy("a.uit")));

            // A root that is not a PlatformFramework "Project" gives false and keeps its only
            // child.
            Assert.False(mutation.MutateForward(ref other, out _));
            Assert.Single(other.Elements());
            // NullTarget(a, b) and DefaultTarget(a) must merge into one envoy listing a.uit then
            // b.uit, with a.uit only once.
            Assert.True(mutation.MutateForward(ref project, out _));
            var files = project.Elements().Single().Elements().Select(file => (string)file.Attribute("StoragePath"));
            Assert.Equal(new[] { "a.uit", "b.uit" }, files);

            // With no DefaultTarget envoy, exactly one envoy must still remain, holding a.uit.
            var withoutDefaultTarget = new XElement(PlatformFramework + "Project", Envoy("BuildSpecification"), Envoy("NullTarget", FileEnvoy("a.uit")));
            Assert.True(mutation.MutateForward(ref withoutDefaultTarget, out _));
            Assert.Equal("a.uit", (string)withoutDefaultTarget.Elements().Single().Elements().Single().Attribute("StoragePath"));
        }

        /// <summary>
        /// ModelDefinitionType names the scope, and the given file references become the envoy's
        /// children.
        /// </summary>
        private static XElement Envoy(string scope, params XElement[] files) =>
            new XElement(PlatformFramework + "NameScopingEnvoy", new XAttribute("ModelDefinitionType", scope), files);

        private static XElement FileEnvoy(string storagePath) =>
            new XElement(PlatformFramework + "FileReference", new XAttribute("StoragePath", storagePath));

        // As the pipe does: the line is split at every '/', the first piece is the command.
        private Task Run(string line)
        {
            // Consecutive slashes give empty pieces, and an empty line gives the command "" with
            // no arguments.
            string[] pieces = line.Split('/');
            return _host.Get<IAutomationExecutor>().ExecuteCommandAsync(pieces[0], pieces.Skip(1).ToArray());
        }
    }
}
