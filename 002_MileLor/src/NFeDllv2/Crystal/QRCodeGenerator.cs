// Adapter: the QRCoder 1.0-style API the DANFE/DAMDFE code calls (CreateQrCode -> QRCode.GetGraphic),
// over the NuGet package QRCoder 1.4.1.
using System.Drawing;

namespace NFeDllv2.Crystal
{
    public class QRCodeGenerator
    {
        public enum ECCLevel { L, M, Q, H }

        public QRCode CreateQrCode(string texto, ECCLevel nivel)
        {
            return new QRCode(new QRCoder.QRCodeGenerator().CreateQrCode(texto, (QRCoder.QRCodeGenerator.ECCLevel)nivel));
        }

        public class QRCode
        {
            readonly QRCoder.QRCodeData dados;

            internal QRCode(QRCoder.QRCodeData dados) { this.dados = dados; }

            /// <summary>Imagem com pixels x pixels por módulo.</summary>
            public Bitmap GetGraphic(int pixels)
            {
                return new QRCoder.QRCode(dados).GetGraphic(pixels);
            }
        }
    }
}
