// Stand-in for the shell framework's device discovery: a machine's first discovery is the task a test or the start sets, else already done.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace NationalInstruments.SystemManagement
{
    public interface IDiscoveryManager
    {
        Task EnsureFirstDiscoveryAsync(string machineName);
    }

    [Export(typeof(IDiscoveryManager))]
    public sealed class DiscoveryManager : IDiscoveryManager
    {
        public IDictionary<string, Task> FirstDiscoveries { get; } = new Dictionary<string, Task>();

        public Task EnsureFirstDiscoveryAsync(string machineName) =>
            FirstDiscoveries.TryGetValue(machineName, out var discovery) ? discovery : Task.CompletedTask;
    }
}
