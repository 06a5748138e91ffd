/*
 * Test helpers. Protected looks up an instance method by name and argument count, whether public
 * or not, and invokes it with the given arguments. Draw runs a drawing callback on a fresh white
 * bitmap and returns the bitmap for pixel checks. IsBlank reports whether every pixel is still
 * white.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace WinForms.Tests
{
    /// <summary>
    /// Calls a protected member the way WinForms does, and reads what a drawing call leaves on a bitmap.
    /// </summary>
    internal static class Call
    {
        public static object Protected(object target, string name, params object[] args)
        {
            return target.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length)
                .Invoke(target, args);
        }

        public static Bitmap Draw(int width, int height, System.Action<Graphics> draw)
        {
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // The white fill is the baseline that IsBlank and the pixel assertions compare
                // against.
                graphics.Clear(Color.White);
                draw(graphics);
            }
            return bitmap;
        }

        public static bool IsBlank(Bitmap bitmap)
        {
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                        return false;
            return true;
        }
    }
}
