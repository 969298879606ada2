using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.DynamicProperties;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.AppLink;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Sets up the project.
    /// </summary>
    [ExportProjectCreationParticipant]
    [ExportProjectInitialization(1f)]
    public sealed class ProjectInitialization : IProjectInitialization, IProjectCreationParticipant
    {
        [Import]
        public ICompositionHost Host { get; set; }

        /// <inheritdoc/>
        public void InitializeFromCommandLine(Project project, CommandLineArguments arguments)
        {
        }

        /// <inheritdoc/>
        public Task OnSourceFileBackgroundLoadCompleteAsync(Project project)
        {
            // Opening an existing project waits for device discovery so devices are present once
            // background loading finishes.
            return EnsureDeviceDiscoveryCompleteAsync(Host);
        }

        /// <inheritdoc/>
        public ITargetScopeService CreateDefaultTarget(Project project)
        {
            // Returning null means this product supplies no default target for projects.
            return null;
        }

        /// <inheritdoc/>
        public void InitializeNewProject(Project project, ProjectCreateInfo projectCreateInfo)
        {
        }

        /// <inheritdoc/>
        void IProjectInitialization.OnProjectParsed(Project project, IParsableVersionInformation parsedVersionInfo)
        {
        }

        /// <inheritdoc/>
        public Task PrepareForNewProjectAsync(ICompositionHost host, ProjectCreateInfo projectCreateInfo)
        {
            // New projects also wait for discovery before creation starts, so the same devices are
            // seen as when opening a project.
            return EnsureDeviceDiscoveryCompleteAsync(host);
        }

        /// <inheritdoc/>
        public Task PrepareNewProjectAsync(Project createdProject, ProjectCreateInfo projectCreateInfo)
        {
            return AsyncHelpers.CompletedTask;
        }

        private async Task EnsureDeviceDiscoveryCompleteAsync(ICompositionHost host)
        {
            IDiscoveryManager discoveryManager = host.GetSharedExportedValue<IDiscoveryManager>();
            // Local discovery is always awaited in full; only the remote default server is bounded
            // by a timeout.
            await discoveryManager.EnsureFirstDiscoveryAsync("localhost");
            await EnsureDefaultServerDeviceDiscoveryCompleteAsync(host, discoveryManager);
        }

        private async Task EnsureDefaultServerDeviceDiscoveryCompleteAsync(
            ICompositionHost host,
            IDiscoveryManager discoveryManager)
        {
            IGrpcDeviceServerManager serverManager = host.GetSharedExportedValue<IGrpcDeviceServerManager>();
            GrpcDeviceServerIdentifier defaultServer = serverManager.DefaultServer;
            // A local default server is covered by the localhost discovery above, so no further
            // wait is needed.
            if (defaultServer.IsRemote)
            {
                // This waits for a non-local default server to complete. It also times out quickly so that we don't make
                // everyones life miserable when the server laptop falls asleep.
                var serverConnectionTask = serverManager.ConnectAsync(defaultServer);
                // The same 2000 ms budget covers both the connection and the following device
                // wait, so the total extra wait is about 2 seconds at most.
                var timeoutTask = Task.Delay(2000);
                await Task.WhenAny(serverConnectionTask, timeoutTask);
                // Devices are only waited for when the connection finished in time, reported OK
                // and lists at least one supported device.
                if (serverConnectionTask.IsCompletedSuccessfully &&
                    AsyncHelpers.GetImmediateResult(serverConnectionTask).StatusCode == Grpc.Core.StatusCode.OK &&
                    AsyncHelpers.GetImmediateResult(serverConnectionTask).SupportedDevices.Any())
                {
                    // do one more quick wait to see if we get any devices. Devices are reported using an event so we just
                    // keep checking until we see what we are looking for or the timeout expires
                    UnifiedDeviceManager deviceManager = host.GetSharedExportedValue<UnifiedDeviceManager>();
                    // Polls every 10 ms until a device from the default server appears or the
                    // shared timeout ends; a server that never reports devices costs only the
                    // remainder of the 2 seconds.
                    while (!timeoutTask.IsCompleted && !deviceManager.Devices.Any(x => x.Server == defaultServer))
                    {
                        await Task.Delay(10);
                    }
                }
            }
        }
    }
}
