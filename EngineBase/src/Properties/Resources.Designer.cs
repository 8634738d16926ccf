namespace EngineBase.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The images and strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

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
            get { return (Bitmap)ResourceManager.GetObject("message"); }
        }

        internal static Bitmap error
        {
            get { return (Bitmap)ResourceManager.GetObject("error"); }
        }

        internal static Bitmap warning
        {
            get { return (Bitmap)ResourceManager.GetObject("warning"); }
        }

        internal static Bitmap question
        {
            get { return (Bitmap)ResourceManager.GetObject("question"); }
        }

        internal static Bitmap input
        {
            get { return (Bitmap)ResourceManager.GetObject("input"); }
        }

        internal static string TopMost
        {
            get { return ResourceManager.GetString("TopMost"); }
        }

        internal static string TopMostCancel
        {
            get { return ResourceManager.GetString("TopMostCancel"); }
        }
    }
}
