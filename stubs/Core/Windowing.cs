// Stand-in for the shell framework's window helpers: preferences kept in memory and the Win32 calls the editor window needs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace NationalInstruments.Core
{
    public sealed class PreferencesHelper
    {
        private readonly Dictionary<string, object> _preferences = new Dictionary<string, object>();

        public static PreferencesHelper Instance { get; } = new PreferencesHelper();

        public bool IsSet(string key) => _preferences.ContainsKey(key);

        /// <summary>
        /// Nothing in this stub ever stores a preference, so IsSet is always false and this always
        /// returns defaultValue, whereas the framework's helper reads the user's stored
        /// preferences.
        /// </summary>
        public static T GetPreference<T>(Type owner, string name, T defaultValue) =>
            Instance._preferences.TryGetValue(owner.FullName + name, out var value) ? (T)value : defaultValue;
    }

    public readonly struct SMRect
    {
        private SMRect(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public double Left { get; }

        public double Top { get; }

        public double Width { get; }

        public double Height { get; }

        public bool IsInvalid => double.IsNaN(Left);

        public bool IsEmpty => Width <= 0 || Height <= 0;

        /// <summary>Parses "left,top,width,height"; anything else gives an invalid rectangle.</summary>
        public static SMRect TryParse(string text)
        {
            var parts = (text ?? string.Empty).Split(',');
            var values = new double[4];
            for (int i = 0; i < values.Length; i++)
            {
                if (parts.Length != values.Length || !double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    return new SMRect(double.NaN, double.NaN, 0, 0);
                }
            }

            return new SMRect(values[0], values[1], values[2], values[3]);
        }
    }

    public static class NativeWindowMethods
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        public static void SetMaximizeWindowEnabledState(Window window, bool enabled) => SetStyle(window, WS_MAXIMIZEBOX, enabled);

        public static void SetMinimizeWindowEnabledState(Window window, bool enabled) => SetStyle(window, WS_MINIMIZEBOX, enabled);

        [DllImport("user32.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private static void SetStyle(Window window, int flag, bool enabled)
        {
            var handle = new WindowInteropHelper(window).EnsureHandle();
            int style = GetWindowLong(handle, GWL_STYLE);
            SetWindowLong(handle, GWL_STYLE, enabled ? style | flag : style & ~flag);
        }
    }
}
