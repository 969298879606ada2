using System;
using System.ComponentModel.Composition;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.InstrumentStudio.ProductDefinition.Resources;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// An PipeServer implementation used by automation clients.
    /// </summary>
    [PartMetadata("RootContainer", Constants.InstrumentStudio)]
    [Export(typeof(AutomationPipe))]
    public sealed class AutomationPipe
    {
        // Constant strings for communicating between automation client and server
        private const int CommandIndex = 0;
        /// <summary>
        /// Only one server instance may own the pipe name, so a second process constructing this
        /// part fails with an IOException or UnauthorizedAccessException and exits.
        /// </summary>
        private const int NumberOfServerInstances = 1; // one client
        private const string PipeName = "{367514E1-BFC2-4C1C-B655-87FCEA84FF2E}";
        private const string CommandDelimiter = "/";

        private readonly NamedPipeServerStream _serverPipe;
        private readonly IAutomationExecutor _executor;
        private readonly StreamReader _reader;
        private readonly StreamWriter _writer;

        [ImportingConstructor]
        public AutomationPipe(ICompositionHostManager hostManager)
        {
            var host = hostManager.Hosts.First();
            _executor = host.GetSharedExportedValue<IAutomationExecutor>();

            var versionProvider = host.GetSharedExportedValue<IAutomationPipeVersionProvider>();
            try
            {
                string pipeVersion = versionProvider.GetAutomationPipeVersionString();
                // The pipe name carries the major.minor version, so clients of one installed
                // version never connect to the server of another; message mode with asynchronous
                // options is needed for the Begin/End wait below.
                _serverPipe = new NamedPipeServerStream($"{PipeName}.{pipeVersion}", PipeDirection.InOut, NumberOfServerInstances, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
                _reader = new StreamReader(_serverPipe);
                _writer = new StreamWriter(_serverPipe);
                SetupPipeListener();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                // gracefully handle errors caused by another instance of InstrumentStudio already running
                Log.ReportErrorViaMessageBox(e, Strings.AutomationPipeInitializationError, Strings.Error);
                // Exit code 5 tells the caller that startup stopped because the pipe could not be
                // created.
                Environment.Exit(5);
            }
        }

        /// <summary>
        /// Waits for a connection from an automation client. Once a connection is received, the named pipe server will read
        /// commands from the client and perform the commands. Exceptions caught during the execution of commands are sent back
        /// to the client. Once all commands are read and executed, the client is disconnected and the named pipe server waits
        /// for another connection. This listener is so that client connections do not time out before the server's automation
        /// commands are completed.
        /// </summary>
        private void SetupPipeListener()
        {
            // Each connection handles exactly one command line, then disconnects and re-arms
            // itself, so the listener serves clients one after another and never in parallel.
            Task.Factory.FromAsync(_serverPipe.BeginWaitForConnection, _serverPipe.EndWaitForConnection, null).ContinueWith(async t => // wait for a connection from an automation client
            {
                // AutoFlush makes each reply reach the client as soon as it is written rather than
                // sitting in the writer buffer.
                _writer.AutoFlush = true;
                try
                {
                    string line = await _reader.ReadLineAsync(); // recieve a command from the client
                    // A null line means the client closed without sending anything; the pipe is then
                    // just disconnected and re-armed.
                    string[] args = line?.Split(new[] { CommandDelimiter }, StringSplitOptions.None); // parse command from client into array
                    if (args is not null)
                    {
                        // The first slash-separated field is the command name and the rest are its
                        // arguments; "run/a/b" gives command "run" with arguments "a" and "b".
                        string commandName = args[CommandIndex];
                        try
                        {
                            await _executor.ExecuteCommandAsync(commandName, args.Skip(CommandIndex + 1).ToArray()); // try to execute command from client
                            await _writer.WriteLineAsync("success!"); // send success message to client
                        }
                        catch (Exception e)
                        {
                            // Only the exception message reaches the client, so the client tells
                            // failure apart from the literal success text.
                            await _writer.WriteLineAsync(e.Message); // send error message to client
                        }
                        // Disconnecting before the client has read the reply would drop it, so the
                        // server blocks until the client sends one more line or closes.
                        await _reader.ReadLineAsync(); // wait for client to finish before disconnecting
                    }
                }
                catch (IOException)
                {
                    // The client dropped the connection mid-exchange; the pipe is still
                    // disconnected and re-armed below.
                }
                _serverPipe.Disconnect(); // disconnect client after commands are executed
                SetupPipeListener(); // wait for another connection from a client
            });
        }
    }
}
