namespace EngineBase.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The images and strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("EngineBase.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap message
        {
            get { return (Bitmap)ResourceManager.GetObject("message", resourceCulture); }
        }

        internal static Bitmap error
        {
            get { return (Bitmap)ResourceManager.GetObject("error", resourceCulture); }
        }

        internal static Bitmap warning
        {
            get { return (Bitmap)ResourceManager.GetObject("warning", resourceCulture); }
        }

        internal static Bitmap question
        {
            get { return (Bitmap)ResourceManager.GetObject("question", resourceCulture); }
        }

        internal static Bitmap input
        {
            get { return (Bitmap)ResourceManager.GetObject("input", resourceCulture); }
        }

        internal static string TopMost
        {
            get { return ResourceManager.GetString("TopMost", resourceCulture); }
        }

        internal static string TopMostCancel
        {
            get { return ResourceManager.GetString("TopMostCancel", resourceCulture); }
        }
    }
}
