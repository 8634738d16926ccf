// Stand-in for ICSharpCode.Core.WinForms.WinFormsResourceService: bitmaps and icons from the core's
// registered image resources.
using System.Drawing;

namespace ICSharpCode.Core.WinForms
{
    /// <summary>
    /// Images of <see cref="ResourceService"/> as Windows Forms bitmaps and icons.
    /// </summary>
    public static class WinFormsResourceService
    {
        /// <summary>
        /// The bitmap of an image resource (an icon resource is converted); null when missing.
        /// </summary>
        public static Bitmap GetBitmap(string name)
        {
            object image = ResourceService.GetImageResource(name);
            Bitmap bitmap = image as Bitmap;
            if (bitmap != null)
                return bitmap;
            Icon icon = image as Icon;
            return icon == null ? null : icon.ToBitmap();
        }

        /// <summary>
        /// The icon of an image resource (a bitmap resource is converted); null when missing.
        /// </summary>
        public static Icon GetIcon(string name)
        {
            object image = ResourceService.GetImageResource(name);
            Icon icon = image as Icon;
            if (icon != null)
                return icon;
            Bitmap bitmap = image as Bitmap;
            if (bitmap == null)
                return null;
            using (Icon fromHandle = Icon.FromHandle(bitmap.GetHicon()))
                return (Icon)fromHandle.Clone();
        }
    }
}
