/*
 * Turns a WPF visual into a bitmap and writes bitmaps to image files, either whole or cut into
 * horizontal strips. ToBitmapSource draws the visual through a VisualBrush into a
 * RenderTargetBitmap. The Save overloads pick an encoder from the ImageFormat, and the strip
 * overload crops each part and hands it to the single-file Save.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GaldeDex.Helpers
{
    static class BitmapUtils
    {
        /// <summary>
        /// Renders the visual at 96 dpi over the bounds of its content.
        /// </summary>
        internal static BitmapSource ToBitmapSource(Visual target)
        {
            var bounds = VisualTreeHelper.GetDescendantBounds(target);
            // Sizes are rounded up, so a content width of 100.2 becomes a 101-pixel bitmap and the
            // right edge is not cut off.
            var bitmap = new RenderTargetBitmap((int)System.Math.Ceiling(bounds.Width), (int)System.Math.Ceiling(bounds.Height), 96, 96, PixelFormats.Pbgra32);
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
                context.DrawRectangle(new VisualBrush(target), null, new Rect(new Point(), bounds.Size));
            bitmap.Render(visual);
            return bitmap;
        }

        internal static void Save(this BitmapSource bitmap, string filePath, ImageFormat format)
        {
            // Png and Bmp get their own encoders, and any other format, Gif included, is written
            // as JPEG.
            BitmapEncoder encoder = format.Equals(ImageFormat.Png) ? new PngBitmapEncoder() : format.Equals(ImageFormat.Bmp) ? new BmpBitmapEncoder() : (BitmapEncoder)new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(filePath))
                encoder.Save(stream);
        }

        /// <summary>
        /// Cuts the image into partCount horizontal strips saved as "name_1.ext", "name_2.ext", ...;
        /// each written path is added to files.
        /// </summary>
        internal static void Save(this BitmapSource bitmap, string filePath, ImageFormat format, int partCount, IList<string> files)
        {
            // Height of each strip is found by ceiling division: 1000 pixels in 3 parts gives 334,
            // so the strips are 334, 334 and 332 rows high.
            var height = (bitmap.PixelHeight + partCount - 1) / partCount;
            // The loop stops on rows, not on partCount: 5 pixels in 4 parts gives a height of 2
            // and only three strips (2, 2, 1).
            for (var part = 0; part * height < bitmap.PixelHeight; part++)
            {
                // The part number goes before the extension, in the folder of the full path, so
                // page.png gives page_1.png, page_2.png and so on beside it.
                var path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(filePath)), Path.GetFileNameWithoutExtension(filePath) + "_" + (part + 1) + Path.GetExtension(filePath));
                new CroppedBitmap(bitmap, new Int32Rect(0, part * height, bitmap.PixelWidth, System.Math.Min(height, bitmap.PixelHeight - part * height))).Save(path, format);
                files.Add(path);
            }
        }
    }
}
