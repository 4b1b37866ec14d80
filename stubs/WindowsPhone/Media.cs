// Stand-in for Windows Phone 7: System.Windows.Media, .Animation and .Imaging. No renderer: images are kept as their bytes, never decoded.
using System.IO;

namespace System.Windows.Media
{
    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
    }

    public static class Colors
    {
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
    }

    public class Brush
    {
        public double Opacity { get; set; } = 1;
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class ImageSource { }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; private set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>an animation: nothing is drawn, so Begin shows nothing</summary>
    public class Storyboard
    {
        public void Begin() { }
    }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCreateOptions { None, DelayCreation, BackgroundCreation }

    public class BitmapSource : ImageSource
    {
        internal byte[] bytes = new byte[0];
        public int PixelWidth { get; protected set; }
        public int PixelHeight { get; protected set; }

        public void SetSource(Stream streamSource)
        {
            MemoryStream m = new MemoryStream();
            streamSource.Position = 0;
            streamSource.CopyTo(m);
            // The bytes are kept undecoded, so PixelWidth and PixelHeight keep their old values (0
            // for a new image), unlike Silverlight, which decodes the image and sets its size.
            bytes = m.ToArray();
        }
    }

    public class BitmapImage : BitmapSource
    {
        public event EventHandler<RoutedEventArgs> ImageOpened;
        public event EventHandler<ExceptionRoutedEventArgs> ImageFailed;
        public BitmapCreateOptions CreateOptions { get; set; }
        public Uri UriSource { get; private set; }

        public BitmapImage() { }

        /// <summary>an absolute http uri loads as the browser does; a relative one names a file of the app</summary>
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
            // A relative uri loads nothing here and raises neither ImageOpened nor ImageFailed,
            // unlike the phone, which loads the file from the app.
            if (uriSource.IsAbsoluteUri)
                Microsoft.Phone.StandIn.Load(uriSource, (final, body, error) =>
                {
                    if (error != null)
                    {
                        ImageFailed?.Invoke(this, new ExceptionRoutedEventArgs { ErrorException = error });
                        return;
                    }
                    bytes = body;
                    ImageOpened?.Invoke(this, new RoutedEventArgs());
                });
        }
    }

    public class WriteableBitmap : BitmapSource
    {
        public WriteableBitmap(int pixelWidth, int pixelHeight) { PixelWidth = pixelWidth; PixelHeight = pixelHeight; }
        public WriteableBitmap(BitmapSource source) { bytes = source.bytes; PixelWidth = source.PixelWidth; PixelHeight = source.PixelHeight; }
    }

    public static class Extensions
    {
        /// <summary>writes the bytes that the bitmap holds: there is no encoder</summary>
        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            // A WriteableBitmap made from a width and height holds no bytes, so nothing is
            // written, unlike the phone, which encodes its pixels as a JPEG.
            targetStream.Write(bitmap.bytes, 0, bitmap.bytes.Length);
        }
    }
}
