// Stand-in for the shell framework's measurement and instrument model documents. No instrument is driven:
// acquiring is a state, and a capture writes the acquiring devices and the time the acquisition started.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using NationalInstruments.Shell;
using NationalInstruments.SystemDesigner;

namespace NationalInstruments.InstrumentFramework.Document.SourceModel
{
    public class TaskDocument : Shell.Document
    {
    }

    public sealed class UnifiedTaskDocument : TaskDocument
    {
        private DateTime _acquisitionStart;

        public string DocumentType { get; set; }

        public UnifiedTaskLayoutCreationMode LayoutMode { get; set; }

        public List<string> Devices { get; } = new List<string>();

        public string ResourceUri { get; private set; }

        public string DataFlowOverride { get; private set; }

        public bool IsAcquiring { get; private set; }

        public bool IsEditingTestStandConfigurationFile { get; private set; }

        public Task StartAcquisitionAsync()
        {
            IsAcquiring = true;
            _acquisitionStart = DateTime.Now;
            return Task.CompletedTask;
        }

        public Task StopAcquisitionAsync()
        {
            IsAcquiring = false;
            return Task.CompletedTask;
        }

        public Task CaptureAsync(string filePath)
        {
            if (!IsAcquiring)
            {
                throw new InvalidOperationException("The measurement is not acquiring.");
            }

            return File.WriteAllLinesAsync(filePath, Devices.Select(device => $"{device},{_acquisitionStart:O}"));
        }

        public Task WaitForPendingUpdatesAndQueriesAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        /// <summary>Edits the configuration file for an outside caller, bound to the resource and data-flow override.</summary>
        public void EditTestStandConfigurationFile(string resourceUri, string dataFlowOverride)
        {
            ResourceUri = resourceUri;
            DataFlowOverride = dataFlowOverride;
            IsOpenForEdit = true;
            IsEditingTestStandConfigurationFile = true;
        }

        /// <summary>Ends the outside caller's editing: the file is saved when asked, and the document closes.</summary>
        public void FinishEditingTestStandConfigurationFile(bool saveDocument)
        {
            if (saveDocument && FilePath != null)
            {
                new XElement(
                    "UnifiedTask",
                    new XAttribute("Resource", ResourceUri ?? string.Empty),
                    new XAttribute("DataFlowOverride", DataFlowOverride ?? string.Empty),
                    Devices.Select(device => new XElement("Device", device))).Save(FilePath);
            }

            IsEditingTestStandConfigurationFile = false;
            Manager?.CloseDocumentAsync(this);
        }

        protected internal override void Load()
        {
            if (File.Exists(FilePath) && new FileInfo(FilePath).Length > 0)
            {
                var root = XElement.Load(FilePath);
                ResourceUri = (string)root.Attribute("Resource");
                DataFlowOverride = (string)root.Attribute("DataFlowOverride");
                Devices.AddRange(root.Elements("Device").Select(device => device.Value));
            }
        }
    }

    public sealed class InstrumentModelDocument : Shell.Document
    {
        /// <summary>For each device group, the resource it is linked to.</summary>
        public IDictionary<string, string> LinkedResources { get; } = new Dictionary<string, string>();

        /// <summary>For each device group, the simulated device it is linked to.</summary>
        public IDictionary<string, string> LinkedSimulatedDevices { get; } = new Dictionary<string, string>();

        public void LinkDeviceGroupToResource(string deviceGroupName, string resourceName)
        {
            LinkedSimulatedDevices.Remove(deviceGroupName);
            LinkedResources[deviceGroupName] = resourceName;
        }

        public void LinkDeviceGroupToSimulatedDevice(string deviceGroupName, string deviceName)
        {
            LinkedResources.Remove(deviceGroupName);
            LinkedSimulatedDevices[deviceGroupName] = deviceName;
        }
    }
}
