namespace NationalInstruments.InstrumentStudio.ProductDefinition.Internal
{
    /// <summary>
    /// Command keys and constants for the automation pipe. A full command is a key, then
    /// CommandDelimiter, then its arguments. For example, OpenKey + "/" + "C:/a.uit" gives
    /// "open/C:/a.uit". Key values are part of the contract with outside callers, so renaming one
    /// breaks existing clients.
    /// </summary>
    internal static class AutomationCommands
    {
        /// <summary>
        /// Name of the named pipe used for automation API. Use this constant only when
        /// referring to the known public named pipe for the application. This
        /// pipe name should not be used directly by the public API within the
        /// application.
        /// </summary>
        public const string PipeName = @"{367514E1-BFC2-4C1C-B655-87FCEA84FF2E}";

        /// <summary>
        /// Breaks down the delimiter used to specify another level of commands.
        /// </summary>
        public const string CommandDelimiter = @"/";

        /// <summary>
        /// Success response to send back to caller for blocking command messages.
        /// </summary>
        public const string SuccessResponse = @"success!";

        /// <summary>
        /// Key to specify the ability to capture data.
        /// Command format string: capture/[path].
        /// Full path of the file to capture the data to disk.
        /// </summary>
        public const string CaptureKey = @"capture";

        /// <summary>
        /// Key to specify the ability to open the specified file.
        /// Command format string: open/[path].
        /// </summary>
        public const string OpenKey = @"open";

        /// <summary>
        /// Key to specify the ability to open the specified file
        /// in edit mode.
        /// Command format string: openforedit/[path].
        /// </summary>
        public const string OpenForEditKey = @"openforedit";

        /// <summary>
        /// Key to specify the ability to start the acquisition of data.
        /// </summary>
        public const string StartKey = @"start";

        /// <summary>
        /// Key to specify the ability to stop the acquisition of data.
        /// </summary>
        public const string StopKey = @"stop";

        /// <summary>
        /// Key to specify the ability to close the specified file.
        /// Command format string: close/[path].
        /// </summary>
        public const string CloseKey = @"close";

        /// <summary>
        /// NOT SUPPORTED, UNUSED LABVIEW LEGACY.
        /// Command format string: addtoproject/[path].
        /// </summary>
        public const string AddToProjectKey = @"addtoproject";

        /// <summary>
        /// Key to specify the ability to load a test stand configuration file.
        /// Command format string: loadinstudiotask/[path].
        /// </summary>
        public const string LoadTestStandConfigurationFileKey = @"loadinstudiotask";

        /// <summary>
        /// NOT SUPPORTED, UNUSED LABVIEW LEGACY.
        /// Command format string: bringtofront/[documentTypeId].
        /// </summary>
        public const string BringToFrontKey = @"bringtofront";

        /// <summary>
        /// Key to specify the ability to exit the application.
        /// </summary>
        public const string ExitKey = @"exit";

        /// <summary>
        /// Key to specify the ability to open a project.
        /// Command format string: openproject/[path].
        /// </summary>
        public const string OpenProjectKey = @"openproject";

        /// <summary>
        /// Key to specify the ability to close a project.
        /// </summary>
        public const string CloseProjectKey = @"closeproject";

        /// <summary>
        /// Key to specify the ability to create a projectless session.
        /// </summary>
        public const string CreateProjectlessKey = @"createprojectless";

        /// <summary>
        /// Key to specify the ability to relink an instrument model.
        /// Command format string: relink/[instrumentModelPath]/[deviceGroupName]/[resourceName].
        /// To link to simulated device use the following format instead: relink/[instrumentModelPath]/[deviceGroupName]/device=>[deviceName].
        /// </summary>
        public const string RelinkKey = @"relink";

        /// <summary>
        /// Delimiter to specify linking to a device instead of a resource.
        /// </summary>
        public const string RelinkDeviceDelimiter = @"=>";

        /// <summary>
        /// Key to specify the ability to create a device specific application.
        /// Command format string: createsingledocumentmodaleditor/[id],[editFilePath],[minDockedEditorWidth],[devices(,)].
        /// Example: createsingledocumentmodaleditor/modalEditor1,NationalInstruments.InstrumentStudio.Editors.InstrumentIOAssistant,1000,NIMSO/PXI1Slot4.
        /// </summary>
        public const string CreateSingleDocumentModalEditorKey = @"createsingledocumentmodaleditor";

        /// <summary>
        /// Key to specify the ability to cleanup a device specific application.
        /// Command format string: cleanupsingledocumentmodaleditor/[id].
        /// </summary>
        public const string CleanupSingleDocumentModalEditorKey = @"cleanupsingledocumentmodaleditor";

        /// <summary>
        /// Key to specify the ability to edit a measurement configuration file.
        /// Command format string: editmeasconfig/[id],[editFilePath],[resourceUri],[overrideDataFlow].
        /// Example: editmeasconfig/DMM Measure DC Voltage.uit,C:/SomeLocation/SomeTestFile.uit,niCompact501-617521:n1501.niNav.nifpga.gen/NI5781_Device501_DC_Voltmeter,C:/SomeLocation/SomeTestDUT.uit.
        /// </summary>
        public const string EditMeasConfigFileKey = @"editmeasconfig";

        /// <summary>
        /// Kept next to EditMeasConfigFileKey and held as text rather than a number, in the same
        /// dotted form as the string from IAutomationPipeVersionProvider.
        /// </summary>
        public const string EditMeasConfigFileMinimumVersion = @"22.2";
    }
}
