/*
 * Holds the screenshot colors as ColorSerialized, defaulting to an RGB 113, 126, 117 background
 * and black pixels.
 */
using System.Drawing;

namespace ServiceApplication.Devices.m520.Classes.Options
{
    public class ScreenshotOptions
    {
        public ScreenshotOptions()
        {
            Background = Color.FromArgb(113, 126, 117);
            Pixel = Color.Black;
        }

        public ColorSerialized Background { get; set; }
        public ColorSerialized Pixel { get; set; }
    }
}
