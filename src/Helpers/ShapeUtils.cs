/*
 * Geometry and capture helpers for WPF visuals: centre points of a rectangle, and saving a visual
 * as JPEG, whole or with a part count, by rendering it through BitmapUtils and handing the bitmap
 * to a Save extension.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using GaldeDex.Data;
using GaldeDex.Model;
using System.Collections;
using GaldeDex.DataObjects.Model;
using System.Windows.Controls;
using System.Drawing.Imaging;

namespace GaldeDex.Helpers
{
    static class ShapeUtils
    {
        /// <summary>
        /// The relative centre is added as a vector to the top-left corner; for Rect(10, 20, 100,
        /// 50), CenterRel is (50, 25) and CenterAbs is (60, 45).
        /// </summary>
        internal static Point CenterAbs(this Rect rect) => rect.Location + (Vector)rect.CenterRel();
        internal static Point CenterRel(this Rect rect) => new Point { X = rect.Width / 2, Y = rect.Height / 2 };

        static BitmapSource Capture(this Visual target)
        {
            var result = BitmapUtils.ToBitmapSource(target);
            return result;
        }

        internal static void Save(this Visual target, string filePath)
        {
            target.Capture().Save(filePath, ImageFormat.Jpeg);
        }

        internal static void Save(this Visual target, string filePath, int partCount, IList<string> files)
        {
            // partCount and the files list are passed unchanged to the bitmap's Save overload.
            target.Capture().Save(filePath, ImageFormat.Jpeg, partCount, files);
        }
    }
}
