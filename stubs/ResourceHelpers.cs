// Stand-in for the shell framework's resource helpers.
using System;
using System.Windows.Media.Imaging;
using NationalInstruments.Core;

namespace NationalInstruments
{
    public static class ResourceHelpers
    {
        public static Uri MakeResourceUri(Type type, string name) =>
            new Uri($"pack://application:,,,/{type.Assembly.GetName().Name};component/{name}");

        public static PlatformImage LoadImage(Type type, string name) => new BitmapImage(MakeResourceUri(type, name));
    }
}
