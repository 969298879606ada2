/*
 * String constants for command-line parsing: a dash prefix, a device switch ending in a colon, and
 * a single-document-editor token.
 */
namespace NationalInstruments.InstrumentStudio.Internal
{
    internal static class CommandLineArguments
    {
        public const string CommandPrefix = @"-";

        public const string OpenDevice = @"/device:";

        public const string SingleDocumentEditor = @"singledocumenteditor";
    }
}
