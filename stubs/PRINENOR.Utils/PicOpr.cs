// Stand-in for the maker's PicOpr (PRINENOR.Utils): makes the small, middle and large thumbnails of
// an uploaded item picture (System.Drawing; libgdiplus under Mono).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace PRINENOR.Utils
{
    public abstract class PicOpr
    {
        /// <summary>
        /// Writes srcPath shrunk to fit width x height, keeping its proportions (a smaller picture keeps
        /// its size), to thumPath in the format named by fileType (gif, jpg, jpeg, bmp, png). The callers
        /// pass string.Empty as mode, which is this fit-inside scaling.
        /// </summary>
        public static void CreateThumPic(string srcPath, string thumPath, int width, int height, string fileType, string mode)
        {
            // Files go through managed streams: the callers' paths use backslashes, which Mono's file IO maps
            // (MONO_IOMAP) but libgdiplus does not (it reports a file it can't open as OutOfMemory).
            using (Stream input = File.OpenRead(srcPath))
            using (Image src = Image.FromStream(input))
            {
                double scale = Math.Min(1.0, Math.Min((double)width / src.Width, (double)height / src.Height));
                int w = Math.Max(1, (int)Math.Round(src.Width * scale));
                int h = Math.Max(1, (int)Math.Round(src.Height * scale));
                using (Bitmap thum = new Bitmap(w, h))
                {
                    using (Graphics g = Graphics.FromImage(thum))
                    {
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.Clear(Color.White);
                        g.DrawImage(src, 0, 0, w, h);
                    }
                    using (Stream output = File.Create(thumPath))
                    {
                        thum.Save(output, GetFormat(fileType));
                    }
                }
            }
        }

        private static ImageFormat GetFormat(string fileType)
        {
            switch ((fileType ?? string.Empty).Trim('.').ToLowerInvariant())
            {
                case "gif": return ImageFormat.Gif;
                case "bmp": return ImageFormat.Bmp;
                case "png": return ImageFormat.Png;
                default: return ImageFormat.Jpeg;
            }
        }
    }
}
