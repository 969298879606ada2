// Stand-in for the shell framework's view model base and device list: the devices are whatever a test or the start puts in.
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using NationalInstruments.InstrumentFramework.AppLink;

namespace NationalInstruments.InstrumentFramework
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public sealed class UnifiedDevice
    {
        public UnifiedDevice(string deviceName, GrpcDeviceServerIdentifier server, bool isDebuggable = false)
        {
            DeviceName = deviceName;
            Server = server;
            IsDebuggable = isDebuggable;
        }

        public string DeviceName { get; }

        public GrpcDeviceServerIdentifier Server { get; }

        public bool IsDebuggable { get; }
    }

    [Export]
    public sealed class UnifiedDeviceManager
    {
        public IList<UnifiedDevice> Devices { get; set; } = new List<UnifiedDevice>();

        public IEnumerable<UnifiedDevice> DebuggableDevices => Devices.Where(device => device.IsDebuggable).ToList();
    }
}
