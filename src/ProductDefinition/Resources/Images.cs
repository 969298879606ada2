using System.IO;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Media.Imaging;

namespace NationalInstruments.InstrumentStudio.ProductDefinition.Resources
{
    /// <summary>
    /// Represents the Images resource with properties that allow
    /// for images to be easily called from code. All image paths
    /// begin with 'resources/images/'.
    /// </summary>
    public class Images
    {
        /// <summary>
        /// These paths are the names passed to GetResource. They must match the resource names in
        /// the assembly exactly.
        /// </summary>
        public const string ApplicationLogoSource = @"resources/images/applicationlogo.png";
		public const string autogenerateSource = @"resources/images/autogenerate.png";
		public const string createnewtile_blueSource = @"resources/images/createnewtile_blue.png";
		public const string createnewtile_whiteSource = @"resources/images/createnewtile_white.png";
		public const string customizeSource = @"resources/images/customize.png";
		public const string debugSource = @"resources/images/debug.png";
		public const string SplashScreenImageSource = @"resources/images/splashscreenimage.png";
		public const string systemdiagramSource = @"resources/images/systemdiagram.png";
		public const string WelcomeImageSource = @"resources/images/welcomeimage.png";

        private Images()
        {
        }

        /// <summary>
        /// Gets the requested resource.
        /// Returns null if the resource stream cannot be read.
        /// </summary>
        /// <param name="name">Name of the resource to get.</param>
        /// <returns>Resource with the associated name.</returns>
        public static BitmapImage GetResource(string name)
        {
            StreamResourceInfo streamResourceInfo = null;
            try
            {
                // The URI is resolved relative to the assembly that defines Images, so names are
                // the lowercase Source paths below.
                streamResourceInfo = Application.GetResourceStream(ResourceHelpers.MakeResourceUri(typeof(Images), name));
            }
            catch (IOException)
            {
                // Only IOException is turned into a null result. Any other exception propagates to
                // the caller.
                return null;
            }

            // A new BitmapImage is decoded on every call. Callers that need the image repeatedly
            // should keep the result themselves.
            var img = new BitmapImage();
            img.BeginInit();
            img.StreamSource = streamResourceInfo.Stream;
            img.EndInit();
            // Freezing makes the bitmap read-only, so it can be shared across threads, for example
            // with the UI thread.
            img.Freeze();
            return img;
        }

        /// <summary>
        /// Represents the application logo image.
        /// </summary>
        public static BitmapImage ApplicationLogo
        {
            // Each read of this property reloads the image, and it can be null like any
            // GetResource result.
            get
            {
                return GetResource(ApplicationLogoSource);
            }
        }
		/// <summary>
		/// Represents the autogenerate image.
		/// </summary>
		public static BitmapImage autogenerate
		{
			get
			{
				return GetResource(autogenerateSource);
			}
		}
		/// <summary>
		/// Represents the createnewtile_blue image.
		/// </summary>
		public static BitmapImage createnewtile_blue
		{
			get
			{
				return GetResource(createnewtile_blueSource);
			}
		}
		/// <summary>
		/// Represents the createnewtile_white image.
		/// </summary>
		public static BitmapImage createnewtile_white
		{
			get
			{
				return GetResource(createnewtile_whiteSource);
			}
		}
		/// <summary>
		/// Represents the customize image.
		/// </summary>
		public static BitmapImage customize
		{
			get
			{
				return GetResource(customizeSource);
			}
		}
		/// <summary>
		/// Represents the debug image.
		/// </summary>
		public static BitmapImage debug
		{
			get
			{
				return GetResource(debugSource);
			}
		}
		/// <summary>
		/// Represents the splash screen image.
		/// </summary>
		public static BitmapImage SplashScreenImage
		{
			get
			{
				return GetResource(SplashScreenImageSource);
			}
		}
		/// <summary>
		/// Represents the systemdiagram image.
		/// </summary>
		public static BitmapImage systemdiagram
		{
			get
			{
				return GetResource(systemdiagramSource);
			}
		}
		/// <summary>
		/// Represents the welcome image image.
		/// </summary>
		public static BitmapImage WelcomeImage
		{
			get
			{
				return GetResource(WelcomeImageSource);
			}
		}
    }
}
