// Stand-in for Microsoft.VisualBasic.Compatibility (the VB6 support library), which no registry
// serves: only the picture conversion that AssemblyHelper calls.
using System;
using System.Drawing;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
    public sealed class Support
    {
        private Support()
        { }

        /// <summary>
        /// Wraps the image as an OLE bitmap picture: its bitmap handle, the bitmap picture type,
        /// and its size in HIMETRIC units (hundredths of a millimetre) at the screen's resolution.
        /// </summary>
        public static stdole.IPictureDisp ImageToIPictureDisp(Image image)
        {
            return new BitmapPicture(image);
        }

        private sealed class BitmapPicture : stdole.IPictureDisp
        {
            private const short PICTYPE_BITMAP = 1;
            private readonly int _Handle;
            private readonly int _Width;
            private readonly int _Height;

            public BitmapPicture(Image image)
            {
                using (Bitmap bitmap = new Bitmap(image))
                {
                    _Handle = unchecked((int)bitmap.GetHbitmap().ToInt64());
                }
                using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
                {
                    _Width = (int)Math.Round(image.Width * 2540 / screen.DpiX);
                    _Height = (int)Math.Round(image.Height * 2540 / screen.DpiY);
                }
            }

            public int Handle { get { return _Handle; } }
            public int hPal { get; set; }
            public short Type { get { return PICTYPE_BITMAP; } }
            public int Width { get { return _Width; } }
            public int Height { get { return _Height; } }

            public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds)
            {
                throw new NotSupportedException("Rendering needs a Windows device context.");
            }
        }
    }
}
