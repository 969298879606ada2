/*
 * Tests how long project creation waits on device discovery. Each test composes a fresh host and
 * sets discovery or server state through the concrete manager types behind their interfaces before
 * calling CreateProjectAsync. Delays and stopwatch limits then show whether creation blocks or
 * returns. It must block on a pending localhost discovery. On a reachable remote default server
 * that lists supported devices, it must block until that device appears. In the other cases it
 * must finish within the set time limits.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Grpc.Core;
using NationalInstruments.InstrumentFramework;
using NationalInstruments.InstrumentFramework.AppLink;
using NationalInstruments.Shell;
using NationalInstruments.SystemManagement;
using Xunit;

namespace Tests
{
    public class ProjectInitializationTests
    {
        /// <summary>
        /// The same instance serves as the default server and as the server of the device added in
        /// the second test.
        /// </summary>
        private static readonly GrpcDeviceServerIdentifier RemoteServer = new GrpcDeviceServerIdentifier("bench-server");

        [Fact]
        public async Task NewProjectWaitsForLocalhostDiscovery()
        {
            var host = Composed.Host();
            var discovery = new TaskCompletionSource();
            ((DiscoveryManager)host.Get<IDiscoveryManager>()).FirstDiscoveries["localhost"] = discovery.Task;

            var creation = host.Get<IDocumentManager>().CreateProjectAsync(new ProjectCreateInfo());
            // If creation were not waiting, the 100 ms pause would give it time to finish, so it
            // must still be pending here.
            await Task.Delay(100);
            Assert.False(creation.IsCompleted);

            discovery.SetResult();
            Assert.NotNull(await creation);
        }

        [Fact]
        public async Task RemoteDefaultServerWithSupportedDevicesIsWaitedForUntilItsDeviceAppears()
        {
            var host = Composed.Host();
            UseRemoteServer(host, Task.FromResult(new GrpcDeviceServerConnection(StatusCode.OK, new[] { "PXI1Slot2" })));

            var creation = host.Get<IDocumentManager>().CreateProjectAsync(new ProjectCreateInfo());
            await Task.Delay(300);
            Assert.False(creation.IsCompleted);

            var stopwatch = Stopwatch.StartNew();
            // Adding a device whose name matches the server's supported device must release
            // creation within one second, well under the two-second limit tested below.
            host.Get<UnifiedDeviceManager>().Devices = new[] { new UnifiedDevice("PXI1Slot2", RemoteServer) };
            await creation;
            Assert.True(stopwatch.ElapsedMilliseconds < 1000);
        }

        /// <summary>
        /// The cases are OK with no supported devices, Unavailable with devices, and a connection
        /// task that never completes. Only the last may take up to 3000 ms, because it runs into
        /// the two-second limit.
        /// </summary>
        [Theory]
        [InlineData(StatusCode.OK, false, false)]
        [InlineData(StatusCode.Unavailable, true, false)]
        [InlineData(StatusCode.OK, true, true)]
        public async Task RemoteDefaultServerIsNotWaitedForPastTwoSeconds(StatusCode status, bool supportsDevices, bool neverAnswers)
        {
            var host = Composed.Host();
            var connection = new GrpcDeviceServerConnection(status, supportsDevices ? new[] { "PXI1Slot2" } : Array.Empty<string>());
            UseRemoteServer(host, neverAnswers ? new TaskCompletionSource<GrpcDeviceServerConnection>().Task : Task.FromResult(connection));

            var stopwatch = Stopwatch.StartNew();
            await host.Get<IDocumentManager>().CreateProjectAsync(new ProjectCreateInfo());

            Assert.True(stopwatch.ElapsedMilliseconds < (neverAnswers ? 3000 : 1000));
        }

        /// <summary>
        /// Casts to the concrete manager to set its default server and the task it hands out as
        /// that server's connection.
        /// </summary>
        private static void UseRemoteServer(NationalInstruments.Composition.ICompositionHost host, Task<GrpcDeviceServerConnection> connection)
        {
            var servers = (GrpcDeviceServerManager)host.Get<IGrpcDeviceServerManager>();
            servers.DefaultServer = RemoteServer;
            servers.Connection = connection;
        }
    }
}
