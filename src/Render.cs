/*
 * Reads the system DPI once, through reflection on a non-public static property of
 * SystemParameters. From it, it derives how many device-independent units one physical pixel
 * spans.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace GaldeDex {
    /// <summary>
    /// http://connect.microsoft.com/VisualStudio/feedback/details/820811/wpf-4-5-fails-to-provide-a-reliable-device-independent-pixel-size
    /// </summary>    
    static class Render {

        static Render() {
            Dpi = (int)typeof(SystemParameters).GetProperty("Dpi", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
            // At 144 dpi this gives 96/144 ≈ 0.667; at 96 dpi it gives exactly 1.
            PixelSize = 96d / Dpi;
        }

        public static double PixelSize { get; private set; }

        public static int Dpi { get; private set; }
    }

    // http://stackoverflow.com/questions/25578800/why-are-my-images-so-small
}
