// Stand-in for the shell framework's core helpers.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace NationalInstruments.Core
{
    public static class Constants
    {
        public const string InstrumentStudio = nameof(InstrumentStudio);
    }

    public static class Log
    {
        public static void ReportErrorViaMessageBox(Exception exception, string message, string caption)
        {
            MessageBox.Show($"{message}{Environment.NewLine}{exception.Message}", caption, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    public static class ExceptionHelper
    {
        /// <summary>Every exception but those that leave the process unusable may be caught.</summary>
        public static bool ShouldExceptionBeCaught(Exception exception) =>
            !(exception is OutOfMemoryException || exception is StackOverflowException || exception is AccessViolationException);
    }

    public static class AsyncHelpers
    {
        public static Task CompletedTask => Task.CompletedTask;

        public static T GetImmediateResult<T>(Task<T> task) => task.GetAwaiter().GetResult();

        public static void IgnoreAwait(this Task task)
        {
        }
    }

    public static class RegistryKeyExtensions
    {
        public static string[] NIGetSubKeyNames(this RegistryKey key) => key.GetSubKeyNames();
    }

    public sealed class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);
    }

    public interface IApplicationFeatureSet
    {
        IEnumerable<T> QueryService<T>();

        void AddService(object service);
    }

    [Export(typeof(IApplicationFeatureSet))]
    public sealed class ApplicationFeatureSet : IApplicationFeatureSet
    {
        private readonly List<object> _services = new List<object>();

        public IEnumerable<T> QueryService<T>() => _services.OfType<T>().ToList();

        public void AddService(object service) => _services.Add(service);
    }

    public sealed class PlatformBrush
    {
        public Brush Brush { get; private set; }

        public static implicit operator PlatformBrush(Brush brush) => brush == null ? null : new PlatformBrush { Brush = brush };
    }

    public sealed class PlatformImage
    {
        public static readonly PlatformImage NullImage = new PlatformImage();

        public ImageSource Source { get; private set; }

        public static implicit operator PlatformImage(ImageSource source) => new PlatformImage { Source = source };
    }

    public sealed class PlatformVisual
    {
        public UIElement Element { get; private set; }

        public static implicit operator PlatformVisual(UIElement element) => new PlatformVisual { Element = element };
    }

    public static class PlatformVisualExtensions
    {
        public static CommandBindingCollection GetCommandBindings(this PlatformVisual visual) => visual.Element.CommandBindings;

        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                {
                    yield return found;
                }

                foreach (var descendant in child.FindVisualChildren<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}
