// Stand-in for the shell framework's device servers: no server is contacted; the connection result is whatever a test or the start sets.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Grpc.Core;

namespace NationalInstruments.InstrumentFramework.AppLink
{
    public sealed record GrpcDeviceServerIdentifier(string Address)
    {
        public static readonly GrpcDeviceServerIdentifier Local = new GrpcDeviceServerIdentifier("localhost");

        public bool IsRemote => !string.Equals(Address, Local.Address, StringComparison.OrdinalIgnoreCase);
    }

    public sealed record GrpcDeviceServerConnection(StatusCode StatusCode, IEnumerable<string> SupportedDevices);

    public interface IGrpcDeviceServerManager
    {
        GrpcDeviceServerIdentifier DefaultServer { get; }

        Task<GrpcDeviceServerConnection> ConnectAsync(GrpcDeviceServerIdentifier server);
    }

    [Export(typeof(IGrpcDeviceServerManager))]
    public sealed class GrpcDeviceServerManager : IGrpcDeviceServerManager
    {
        public GrpcDeviceServerIdentifier DefaultServer { get; set; } = GrpcDeviceServerIdentifier.Local;

        public Task<GrpcDeviceServerConnection> Connection { get; set; } =
            Task.FromResult(new GrpcDeviceServerConnection(StatusCode.Unavailable, Array.Empty<string>()));

        /// <summary>
        /// Ignores the server argument: each call gives the same preset Connection task instead of
        /// connecting to the given server.
        /// </summary>
        public Task<GrpcDeviceServerConnection> ConnectAsync(GrpcDeviceServerIdentifier server) => Connection;
    }
}
