// Stand-in for ThoughtWorks.QRCode (ThoughtWorks.QRCode.Codec.QRCodeEncoder): the members the code
// calls, handing the work on to the served QRCoder package. Compiled into 002 by
// 002_comixvavia.csproj (the QRCoder PackageReference is there too).
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        /// <summary>Encodes the text as a QR code image (black on white, 4 pixels a module, error correction M).</summary>
        public Bitmap Encode(string content)
        {
            using (var generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content ?? "", QRCodeGenerator.ECCLevel.M))
            using (var code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(4);
            }
        }
    }
}
