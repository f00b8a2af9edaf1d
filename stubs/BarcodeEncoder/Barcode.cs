// Stand-in for the barcode library that Main uses (not served by any registry here): only the
// members Main calls, handing the encoding on to ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace BarcodeEncoder
{
    public enum TYPE { CODE128, CODE93 }

    public enum LabelPositions { BOTTOMCENTER }

    public class Barcode
    {
        public bool IncludeLabel { get; set; }

        public Color ForeColor { get; set; } = Color.Black;

        public LabelPositions LabelPosition { get; set; }

        public Image Encode(TYPE type, string data, int width, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = type == TYPE.CODE93 ? BarcodeFormat.CODE_93 : BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = width, Height = height, Margin = 0, PureBarcode = !IncludeLabel },
                Renderer = new BitmapRenderer { Foreground = ForeColor, Background = Color.White }
            };
            // Mono's PictureBox draws nothing of the bitmap ZXing returns, but draws a copy of it.
            using (Bitmap image = writer.Write(data))
                return new Bitmap(image);
        }
    }
}
