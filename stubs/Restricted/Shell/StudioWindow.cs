// Stand-in for the shell framework's main window: the page in the middle, the status-bar content of the registered providers below it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments.Restricted.Shell
{
    public class StudioWindowWindow : Window
    {
        public StudioWindowWindow(ICompositionHost host)
        {
            StudioWindow = new StudioWindow(host);
            Content = StudioWindow;
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, (sender, e) => Close()));
            SourceInitialized += (sender, e) => HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(CloseButtonHook);
        }

        public StudioWindow StudioWindow { get; }

        // The close button runs the close-window command, as the framework's own window chrome does.
        private IntPtr CloseButtonHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x0112, SC_CLOSE = 0xF060;
            if (msg == WM_SYSCOMMAND && (wParam.ToInt32() & 0xFFF0) == SC_CLOSE)
            {
                SystemCommands.CloseWindowCommand.Execute(null, this);
                handled = true;
            }

            return IntPtr.Zero;
        }
    }

    public class StudioWindow : DockPanel
    {
        private readonly StackPanel _statusBar = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly ContentControl _page = new ContentControl();

        public StudioWindow(ICompositionHost host)
        {
            Host = host;
            SetDock(_statusBar, Dock.Bottom);
            Children.Add(_statusBar);
            Children.Add(_page);
            IsVisibleChanged += (sender, e) => ShowStatusBarContent();
        }

        public ICompositionHost Host { get; }

        public object Page
        {
            get => _page.Content;
            set => _page.Content = value;
        }

        private void ShowStatusBarContent()
        {
            _statusBar.Children.Clear();
            foreach (var provider in Host.GetSharedExportedValue<IApplicationFeatureSet>().QueryService<IStatusBarContentProvider>())
            {
                _statusBar.Children.Add(provider.CreateContent().Element);
            }
        }
    }

    public class StudioWindowQuickAccessBar : Control
    {
    }
}
