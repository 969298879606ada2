// Stand-in for the shell framework's launcher: the default page of the setup service with the greatest weight,
// under a bar in the product's colour with its logo.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.Shell.Launcher.View;

namespace NationalInstruments.Shell.Launcher
{
    public sealed class LauncherViewModel : ILauncherViewModel
    {
        [ImportMany]
        public IEnumerable<Lazy<ILauncherSetupService, ISetupServiceMetadata>> SetupServices { get; set; }

        [ImportMany]
        public IEnumerable<Lazy<LauncherPageFactory, ILauncherTopLevelPageMetadata>> PageFactories { get; set; }

        public FrameworkElement CreateDefaultPage()
        {
            var setupService = SetupServices.GetSetupService();
            var factory = PageFactories.First(page => new Guid(page.Metadata.PageId) == setupService.DefaultLauncherPageId).Value;
            var bar = new DockPanel { Background = factory.PageInformation.PageColor?.Brush };
            bar.Children.Add(new Image { Source = setupService.GetApplicationSpecificImage(LauncherApplicationSpecificImage.ApplicationLogo).Source, Height = 32, Margin = new Thickness(8) });
            bar.Children.Add(new TextBlock { Text = factory.PageInformation.NavigationText, VerticalAlignment = VerticalAlignment.Center });
            var page = new DockPanel();
            DockPanel.SetDock(bar, Dock.Top);
            page.Children.Add(bar);
            page.Children.Add(factory.CreateLauncherPageControl(this));
            return page;
        }
    }
}
