// Stand-in for the QR code library that Main uses (not served by any registry here): only the
// members Main calls, handing the encoding on to ZXing.Net.
using System;
using System.Drawing;
using System.Windows.Forms;
using ZXing;
using ZXing.QrCode;

namespace QrCodeEncoder
{
    public enum ErrorCorrectionLevel { M }
}

namespace QrCodeEncoder.Windows.Render
{
    public enum QuietZoneModules { Zero = 0 }
}

namespace QrCodeEncoder.Windows.Forms
{
    public class QrCodeGraphicControl : Control
    {
        public ErrorCorrectionLevel ErrorCorrectLevel { get; set; }

        public Render.QuietZoneModules QuietZoneModule { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int side = Math.Min(Width, Height);
            if (string.IsNullOrEmpty(Text) || side < 1)
                return;
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions
                {
                    Width = side,
                    Height = side,
                    Margin = (int)QuietZoneModule,
                    ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.M
                }
            };
            using (Bitmap bitmap = writer.Write(Text))
                e.Graphics.DrawImage(bitmap, (Width - side) / 2, (Height - side) / 2, side, side);
        }
    }
}
