using System;
using System.ComponentModel.Composition;
using NationalInstruments.SourceModel.Mutation;

namespace NationalInstruments.InstrumentStudio.ProductDefinition.Mutation
{
    /// <summary>
    /// Hands the product's forward mutations to the shell, which applies them to a project file's
    /// XML before loading it.
    /// </summary>
    internal sealed class ProjectMutations
    {
        private const string RemoveMocCommonContentVersion = "24.0.0.0";

        [Export(typeof(ForwardMutation))]
        public ForwardMutation RemoveMocCommonContent =>
            new RemoveMocCommonContentFromProjectMutation(RemoveMocCommonContentVersion, new DateTime(2024, 1, 1));
    }
}
