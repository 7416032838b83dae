// Adapter: the barcode drawers the code calls (NFeDllv2.Barcode.Barcode for labels and boletos,
// BarcodeCreator.AsBarcode for the DAMDFE key), handing the drawing on to the NuGet package ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace NFeDllv2.Barcode
{
    public enum TypeBarcode { CODE128B, Int25 }

    public class Barcode
    {
        public string Texto;
        public TypeBarcode Tipo;

        public Barcode(string texto, TypeBarcode tipo)
        {
            Texto = texto;
            Tipo = tipo;
        }

        /// <summary>
        /// Uses its arguments, not the Texto and Tipo fields. Int25 becomes ITF and every other
        /// type becomes Code 128, drawn black on white with no text.
        /// </summary>
        public Image Encode(TypeBarcode tipo, string texto, int largura, int altura)
        {
            return Desenha(texto, tipo == TypeBarcode.Int25 ? BarcodeFormat.ITF : BarcodeFormat.CODE_128, largura, altura, Color.Black, Color.White, false);
        }

        /// <summary>
        /// Margin 0 lets the bars fill the width, and PureBarcode leaves out the readable text
        /// unless mostraTexto is true. ZXing can make the image wider than largura when the content
        /// needs more modules. The caller owns the returned bitmap and must dispose it.
        /// </summary>
        internal static Bitmap Desenha(string texto, BarcodeFormat formato, int largura, int altura, Color barras, Color fundo, bool mostraTexto)
        {
            var writer = new BarcodeWriter
            {
                Format = formato,
                Options = new EncodingOptions { Width = largura, Height = altura, Margin = 0, PureBarcode = !mostraTexto },
                Renderer = new BitmapRenderer { Foreground = barras, Background = fundo }
            };
            return writer.Write(texto);
        }
    }
}

namespace BarcodeCreator
{
    public enum BarcodeType { C128B }
    public enum BarcodeOption { NoShow, Show }
    public enum ShowTextPosition { Down, Up }

    public class AsBarcode
    {
        /// <summary>
        /// Of these fields, DrawBarcode reads only Text, Width, Height, ColorBar, Color (used as
        /// the background) and ShowText.
        /// </summary>
        public int Angle, Height, Width, Modul, Ratio;
        public Color Color = Color.White, ColorBar = Color.Black, ForeColor = Color.Black;
        public Font ShowTextFont;
        public ShowTextPosition ShowTextPosition;
        public BarcodeOption ShowText;
        public string Text = string.Empty;
        public BarcodeType Typ;
        public bool CheckSum;

        /// <summary>Desenha o código (Code 128) em Width x Height no canto do gráfico.</summary>
        public void DrawBarcode(Graphics g)
        {
            // The bitmap is drawn at the origin at its own size and disposed right after drawing.
            using (Bitmap bmp = NFeDllv2.Barcode.Barcode.Desenha(Text, ZXing.BarcodeFormat.CODE_128, Width, Height, ColorBar, Color, ShowText == BarcodeOption.Show))
                g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
        }
    }
}
