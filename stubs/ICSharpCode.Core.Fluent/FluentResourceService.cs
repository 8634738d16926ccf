// Stand-in for ICSharpCode.Core.Fluent.FluentResourceService: the images of the core's resource
// service (ResourceService.GetImageResource: GDI bitmaps and icons, or WPF images) as WPF bitmap
// sources and Image elements.
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ICSharpCode.Core.Fluent
{
    public static class FluentResourceService
    {
        /// <summary>The named image as a (frozen) bitmap source; throws ResourceNotFoundException when no resource set holds it.</summary>
        public static BitmapSource GetBitmapSource(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            object resource = ResourceService.GetImageResource(name);
            BitmapSource source = ToBitmapSource(resource);
            if (source == null)
                throw new ResourceNotFoundException(name);
            return source;
        }

        /// <summary>An Image element showing the named image.</summary>
        public static Image GetImage(string name)
        {
            return new Image { Source = GetBitmapSource(name) };
        }

        private static BitmapSource ToBitmapSource(object resource)
        {
            BitmapSource source = resource as BitmapSource;
            if (source != null)
                return source;
            System.Drawing.Icon icon = resource as System.Drawing.Icon;
            if (icon != null)
            {
                using (System.Drawing.Bitmap bitmap = icon.ToBitmap())
                    return FromGdiImage(bitmap);
            }
            System.Drawing.Image image = resource as System.Drawing.Image;
            if (image != null)
                return FromGdiImage(image);
            byte[] bytes = resource as byte[];
            if (bytes != null)
                return FromStream(new MemoryStream(bytes));
            Stream stream = resource as Stream;
            if (stream != null)
                return FromStream(stream);
            return null;
        }

        private static BitmapSource FromGdiImage(System.Drawing.Image image)
        {
            MemoryStream stream = new MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            stream.Position = 0;
            return FromStream(stream);
        }

        private static BitmapSource FromStream(Stream stream)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            bitmap.Freeze();
            return bitmap;
        }
    }
}
