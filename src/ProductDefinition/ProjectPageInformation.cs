/*
 * Describes the Launcher's start page for InstrumentStudio. Its description and navigation text
 * are both the same localized welcome header, and its page color is read on each access from a
 * setup service chosen among the imported ILauncherSetupService parts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NationalInstruments.Core;
using NationalInstruments.InstrumentStudio.ProductDefinition.Resources;
using NationalInstruments.Shell.Launcher;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Gets information to appropriately represent the start page of the Launcher within Instrument Studio.
    /// </summary>
    public sealed class ProjectPageInformation : TopLevelPageInformation, INotifyPropertyChanged
    {
        /// <inheritdoc cref="TopLevelPageInformation()"/>
        public ProjectPageInformation()
        {
            // Both properties are get-only, so these constructor assignments fix their values for
            // the object's lifetime.
            Description = Strings.WelcomeMatHeader;
            NavigationText = Strings.WelcomeMatHeader;
        }
        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc/>
        public override string Description { get; }

        /// <inheritdoc/>
        public override PlatformBrush PageColor => SetupServices.GetSetupService().ApplicationColor;

        /// <inheritdoc/>
        public override string NavigationText { get; }

        /// <inheritdoc/>
        [ImportMany]
        public IEnumerable<Lazy<ILauncherSetupService, ISetupServiceMetadata>> SetupServices { get; set; }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is passed.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
