/*
 * Shows, hides and closes a single-document editor hosted in a StudioWindowWindow, with an outside
 * parent window given as a handle string. The editor window is found by matching its composition
 * host, and the content provider from the host's feature set is told to activate or hide content.
 * InitializeEditorWindow runs first: it sets the Win32 owner, hides the menu bar and the quick
 * access overlay, and rebinds the close command so that closing only hides content.
 * SetEditorWindowVisibility then shows or hides the editor and disables the parent while the
 * editor is visible, so the editor behaves like a modal window.
 */
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.Restricted.Shell;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace NationalInstruments.InstrumentStudio.ProductDefinition
{
    /// <summary>
    /// Provides utility methods for single document editor window management.
    /// </summary>
    public static class SingleDocumentEditorUtility
    {
        #region Public Operations

        public static void InitializeEditorWindow(ICompositionHost compositionHost, string parentWindowHandle, string editorTitle)
        {
            var editorWindow = GetEditorWindow(compositionHost);

            if (editorWindow == null) return;

            compositionHost.GetSharedExportedValue<IApplicationFeatureSet>()
                .QueryService<SingleDocumentEditorContentProvider>()
                .FirstOrDefault()
                ?.ActivateContent(parentWindowHandle);

            // An empty or unparsable handle skips only the ownership step; the window is still
            // customized and shown.
            if (TryParseWindowHandlePointer(parentWindowHandle, out System.IntPtr parentHandle))
            {
                // The parent is not a WPF window, so the owner is set at the Win32 level, which
                // keeps the editor above that parent.
                var windowInteropHelper = new WindowInteropHelper(editorWindow);
                windowInteropHelper.Owner = parentHandle;
            }

            HackCustomizeEditorWindowAppearance(compositionHost, editorTitle);
            // Showing here also disables the parent window until the editor is hidden again.
            SetEditorWindowVisibility(compositionHost, parentWindowHandle, visible: true);
        }

        /// <summary>
        /// Showing resets the window to a normal 1250 by 600 size at a centered spot, makes it
        /// visible and activates it. Hiding puts back the bounds and state saved in preferences.
        /// The parent is enabled exactly when the editor is hidden, so passing visible true
        /// disables the parent.
        /// </summary>
        public static void SetEditorWindowVisibility(ICompositionHost compositionHost, string parentWindowHandle, bool visible)
        {
            var editorWindow = GetEditorWindow(compositionHost);

            if (editorWindow == null) return;

            if (visible)
            {
                InitializeEditorWindowStateAndBounds(editorWindow, parentWindowHandle);
                editorWindow.Visibility = Visibility.Visible;
                editorWindow.Activate();
            }
            else
            {
                // The window is hidden before the saved bounds are applied, so the restore happens
                // off screen.
                editorWindow.Visibility = Visibility.Hidden;
                RestoreEditorWindowStateAndBoundsFromPreferences(editorWindow);
            }

            EnableWindow(parentWindowHandle, !visible);
        }

        /// <summary>
        /// Content is hidden even when no editor window is found. Close does not go through the
        /// rebound close command, so the window is really closed rather than only hidden.
        /// </summary>
        public static void CloseEditorWindow(ICompositionHost compositionHost)
        {
            var editorWindow = GetEditorWindow(compositionHost);
            compositionHost.GetSharedExportedValue<IApplicationFeatureSet>()
                .QueryService<SingleDocumentEditorContentProvider>()
                .FirstOrDefault()
                ?.HideContent();
            if (editorWindow == null) return;

            editorWindow.Close();
        }

        #endregion Public Operations

        #region Private HACKS

        /// <summary>
        /// This runs each time the editor is shown, so any size the user gave it earlier is
        /// discarded.
        /// </summary>
        private static void InitializeEditorWindowStateAndBounds(Window editorWindow, string parentWindowHandle)
        {
            editorWindow.WindowState = WindowState.Normal;
            editorWindow.Width = 1250;
            editorWindow.Height = 600;
            HackSetEditorWindowPlacement(editorWindow);
        }

        /// <summary>
        /// Borrows WPF's CenterOwner startup logic. A throwaway window with the editor's size and
        /// WPF owner is shown so that WPF computes its Top and Left. Those values are copied to the
        /// editor before the throwaway window is closed. The Owner used here is the WPF owner,
        /// which is separate from the Win32 owner set through WindowInteropHelper.
        /// </summary>
        private static void HackSetEditorWindowPlacement(Window editorWindow)
        {
            var tempWindow = new Window()
            {
                Height = editorWindow.Height,
                Width = editorWindow.Width,
                Owner = editorWindow.Owner,
                Visibility = Visibility.Hidden,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            tempWindow.Show();

            editorWindow.Top = tempWindow.Top;
            editorWindow.Left = tempWindow.Left;
            tempWindow.Close();
        }

        /// <summary>
        /// Bounds are applied only if the stored string parses to a rectangle that is neither
        /// invalid nor empty. The state falls back to Maximized when none was stored. Both keys are
        /// the StudioWindowWindow full type name followed by LastWindowBounds or LastWindowState.
        /// </summary>
        private static void RestoreEditorWindowStateAndBoundsFromPreferences(Window editorWindow)
        {
            if (PreferencesHelper.Instance.IsSet(typeof(StudioWindowWindow).FullName + "LastWindowBounds"))
            {
                SMRect bounds = SMRect.TryParse(
                    PreferencesHelper.GetPreference<string>(typeof(StudioWindowWindow), "LastWindowBounds", string.Empty));
                if ((bounds.IsInvalid == false) & (bounds.IsEmpty == false))
                {
                    editorWindow.Left = bounds.Left;
                    editorWindow.Top = bounds.Top;
                    editorWindow.Width = bounds.Width;
                    editorWindow.Height = bounds.Height;
                }
            }

            WindowState windowState = WindowState.Maximized;
            if (PreferencesHelper.Instance.IsSet(typeof(StudioWindowWindow).FullName + "LastWindowState"))
            {
                windowState = PreferencesHelper.GetPreference<WindowState>(typeof(StudioWindowWindow), "LastWindowState", windowState);
            }

            editorWindow.WindowState = windowState;
        }

        /// <summary>
        /// Looks the window up again from the host, so it needs only the host and not the window.
        /// </summary>
        private static void HackCustomizeEditorWindowAppearance(ICompositionHost compositionHost, string editorTitle)
        {
            var editorWindow = GetEditorWindow(compositionHost);

            if (editorWindow == null) return;

            // Caution! The following lines involve some rough hackery. These elements are not exposed inside the SDK,
            // because their functionality should not be copied in other UI integration contexts (Visual Studio / LabVIEW).
            // However, these customizations are made which work correctly. If you want to make customizations (like) this,
            // these hacks can be used to trick Studio into thinking it's not running Studio, and customize away the Studio
            // features (like menus and quick access bar.
            // It's a possibility that this code might not work well, resulting in the need to find a way to not break while maintaining this behavior,
            // we don't make any contracts with other internal code which we could use as a contract ourselves.
            var menuBar = editorWindow.StudioWindow.FindName("_menuBar") as Grid;
            if (menuBar != null)
            {
                menuBar.Visibility = Visibility.Collapsed;
            }

            // The overlay container is a template part, so it is found through the bar's control
            // template and not by name in the window.
            var quickAccessBar = editorWindow.StudioWindow.FindVisualChildren<StudioWindowQuickAccessBar>().FirstOrDefault();
            if (quickAccessBar != null)
            {
                if (quickAccessBar.Template.FindName("PART_OverlayContainer", quickAccessBar) is Panel overlayContainer)
                {
                    overlayContainer.Visibility = Visibility.Collapsed;
                }
            }

            // Disable minimize and maximize buttons
            NativeWindowMethods.SetMaximizeWindowEnabledState(editorWindow, false);
            NativeWindowMethods.SetMinimizeWindowEnabledState(editorWindow, false);

            editorWindow.Title = editorTitle;
            editorWindow.ShowInTaskbar = false;

            // Remove the existing close button event handler and add one that just hides the editor
            var platformVisual = (PlatformVisual) editorWindow;
            // Clear removes every command binding on the window, not only the close binding,
            // before the hide-only close binding is added.
            platformVisual.GetCommandBindings().Clear();
            platformVisual.GetCommandBindings().Add(new CommandBinding(SystemCommands.CloseWindowCommand, (sender, args) => CloseButtonClickHandler(sender, args, compositionHost)));

            // Leaves the window in Normal state after customizing; showing it sets Normal again.
            editorWindow.WindowState = WindowState.Normal;
        }

        private static void CloseButtonClickHandler(object sender, RoutedEventArgs e, ICompositionHost compositionHost)
        {
            // Marking the routed command as handled stops it from reaching any other handler that
            // would close the window; only the content is hidden. A null host leaves nothing to
            // hide.
            e.Handled = true;
            var documentEditorInfo = compositionHost?.GetSharedExportedValue<IApplicationFeatureSet>()
                .QueryService<SingleDocumentEditorContentProvider>()
                .FirstOrDefault();
            documentEditorInfo?.HideContent();
        }

        #endregion Private HACKS

        #region Private Utility Members

        /// <summary>
        /// Compares hosts with object.Equals and returns the first StudioWindowWindow whose
        /// StudioWindow.Host is this host. It returns null for a null host or when no window
        /// matches.
        /// </summary>
        private static StudioWindowWindow GetEditorWindow(ICompositionHost compositionHost)
        {
            if (compositionHost == null) return null;

            return Application.Current.Windows
                .OfType<StudioWindowWindow>()
                .FirstOrDefault(window => object.Equals(window.StudioWindow.Host, compositionHost));
        }

        /// <summary>
        /// Does nothing when the handle string does not parse. Otherwise the parent window is also
        /// made active each time, whether it is being enabled or disabled.
        /// </summary>
        private static void EnableWindow(string windowHandle, bool enable)
        {
            if (TryParseWindowHandlePointer(windowHandle, out System.IntPtr windowHandlePointer))
            {
                NativeWindowMethods.EnableWindow(windowHandlePointer, enable);
                NativeWindowMethods.SetActiveWindow(windowHandlePointer);
            }
        }

        /// <summary>
        /// Accepts only a decimal unsigned integer. For example, "1311234" gives a pointer with
        /// value 1311234, while null, empty, negative or hex text such as "0x1A" returns false and
        /// leaves IntPtr.Zero.
        /// </summary>
        private static bool TryParseWindowHandlePointer(string windowHandle, out System.IntPtr windowHandlePointer)
        {
            windowHandlePointer = System.IntPtr.Zero;
            if (string.IsNullOrEmpty(windowHandle)) return false;
            if (!ulong.TryParse(windowHandle, out ulong windowHandlePointerLongValue)) return false;

            windowHandlePointer = new System.IntPtr((long) windowHandlePointerLongValue);
            return true;
        }

        #endregion
    }
}
