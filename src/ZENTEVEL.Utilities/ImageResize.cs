/*
 * Writes a resized copy of an image file, either stretched to exactly maxWidth by maxHeight or
 * scaled to fit inside those limits with its proportions kept. Any failure is logged and reported
 * as false instead of being thrown.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Responsive.VelsaTo.Utilities
{
    /// <summary>
    /// This class resizes images
    /// </summary>
    public static class ImageResize
    {
        /// <summary>
        /// This method saves a copy of an image that fits within the maximum width and height
        /// </summary>
        public static bool ResizeImage(string originalFilePath, string newFilePath, int maxWidth, int maxHeight, bool keepAspectRatio)
        {
            try
            {
                using (Image original = Image.FromFile(originalFilePath))
                {
                    int width = maxWidth;
                    int height = maxHeight;
                    if (keepAspectRatio)
                    {
                        // The smaller of the two scale factors fits both limits, and capping it at
                        // 1 keeps small images from being enlarged. For example, a 2000×1000 image
                        // with limits of 500×500 gets min(0.25, 0.5, 1) = 0.25 and becomes
                        // 500×250, while a 300×200 image stays 300×200.
                        double ratio = Math.Min(Math.Min((double)maxWidth / original.Width, (double)maxHeight / original.Height), 1);
                        width = Math.Max(1, (int)(original.Width * ratio));
                        height = Math.Max(1, (int)(original.Height * ratio));
                    }
                    using (Bitmap resized = new Bitmap(width, height))
                    {
                        using (Graphics graphics = Graphics.FromImage(resized))
                        {
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.DrawImage(original, 0, 0, width, height);
                        }
                        // PNG sources stay PNG; every other source format is saved as JPEG.
                        ImageFormat format = original.RawFormat.Equals(ImageFormat.Png) ? ImageFormat.Png : ImageFormat.Jpeg;
                        resized.Save(newFilePath, format);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ZENTEVEL.Utilities.SystemMessaging.WriteToLog("Error in ResizeImage() method of ImageResize.cs", ex);
                return false;
            }
        }
    }
}
