// Stand-in for the Net.Codecrete.QrCodeGenerator package (not served): QrCode.EncodeText and
// ToSvgString, the encoding handed on to QRCoder.
using System.Collections;
using System.Text;
using QRCoder;

namespace Net.Codecrete.QrCodeGenerator;

public class QrCode
{
    public enum Ecc { Medium = (int)QRCodeGenerator.ECCLevel.M }

    // QRCoder's module matrix carries a quiet zone of 4 modules on each side.
    private const int QuietZone = 4;

    private readonly List<BitArray> _modules;

    private QrCode(List<BitArray> modules) => _modules = modules;

    public static QrCode EncodeText(string text, Ecc ecl) =>
        new(QRCodeGenerator.GenerateQrCode(text, (QRCodeGenerator.ECCLevel)(int)ecl).ModuleMatrix);

    /// <summary>An SVG of the code, dark modules on white, with a quiet zone of border modules.</summary>
    public string ToSvgString(int border)
    {
        int size = _modules.Count - 2 * QuietZone;
        int dimension = size + 2 * border;
        StringBuilder path = new();
        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
                if (_modules[y + QuietZone][x + QuietZone])
                    path.Append($"M{x + border},{y + border}h1v1h-1z");

        return $"<svg xmlns=\"http://www.w3.org/2000/svg\" version=\"1.1\" viewBox=\"0 0 {dimension} {dimension}\" stroke=\"none\">" +
               $"<rect width=\"100%\" height=\"100%\" fill=\"#FFFFFF\"/><path d=\"{path}\" fill=\"#000000\"/></svg>";
    }
}
