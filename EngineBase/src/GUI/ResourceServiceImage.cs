/*
 * Exposes one named resource in three forms: a WinForms Bitmap, an Icon and a WPF ImageSource.
 * Icon and ImageSource throw ResourceNotFoundException when the lookup returns null, while Bitmap
 * returns the service result directly. The static helpers convert GDI+ bitmaps to WPF images and
 * icons, and release the native handles they create through user32 and gdi32 calls.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace EngineBase.GUI
{
    /// <summary>
    /// Description of ResourceServiceImage.
    /// </summary>
    public class ResourceServiceImage :IImage
    {
        readonly string resourceName;

        /// <summary>
        /// Frees the icon handle created by Bitmap.GetHicon in BitmapToIcon.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Frees the HBITMAP created by Bitmap.GetHbitmap in ChangeBitmapToImageSource.
        /// </summary>
        [DllImport("gdi32")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public ResourceServiceImage(string resourceName)
        {
            if (resourceName == null)
                throw new ArgumentNullException("resourceName");
            this.resourceName = resourceName;
        }

        public System.Drawing.Bitmap Bitmap {
            get {
                return ICSharpCode.Core.WinForms.WinFormsResourceService.GetBitmap(resourceName);
            }
        }
        
        public System.Drawing.Icon Icon {
            get {
                System.Drawing.Icon icon = ICSharpCode.Core.WinForms.WinFormsResourceService.GetIcon(resourceName);
                if (icon == null)
                    throw new ICSharpCode.Core.ResourceNotFoundException(resourceName);
                return icon;
            }
        }

        public System.Windows.Media.ImageSource ImageSource {
            get {
                // The explicit cast throws InvalidCastException if the resource is found but is
                // not a Bitmap.
                System.Drawing.Bitmap icon= (System.Drawing.Bitmap)ICSharpCode.Core.ResourceService.GetImageResource(resourceName);
                if (icon == null) {
                    throw new ICSharpCode.Core.ResourceNotFoundException(resourceName);
                }
                return ChangeBitmapToImageSource(icon);
            }
        }

        /// <summary>
        /// Returns null for a null bitmap and also when the conversion throws. Freezing makes the
        /// result read-only and usable from other threads.
        /// </summary>
        public static System.Windows.Media.ImageSource ChangeBitmapToImageSource(System.Drawing.Bitmap bitMap)
        {
            if (bitMap == null)
                return null;
            try
            {
                IntPtr hBitmap = bitMap.GetHbitmap();
                BitmapSource image;
                try
                {
                    image = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    // GetHbitmap creates a native handle that the bitmap source does not own.
                    DeleteObject(hBitmap);
                }
                image.Freeze();
                return image;
            }
            catch { return null; }
        }


        /// <summary>
        /// Icon.FromHandle does not own the handle, so a clone is returned. The wrapper is
        /// disposed, and the finally block destroys the handle from GetHicon.
        /// </summary>
        public static System.Drawing.Icon BitmapToIcon(System.Drawing.Bitmap bmp)
        {
            if (bmp == null)
                return null;
            IntPtr Hicon = bmp.GetHicon();
            try
            {
                System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(Hicon);
                using (icon)
                    return (System.Drawing.Icon)icon.Clone();
            }
            finally
            {
                DestroyIcon(Hicon);
            }
        }


    }
}
