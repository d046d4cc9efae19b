/*
 * Encodes a string as a QR code with medium error correction and renders it as SVG markup with a
 * border of 4 modules.
 */
using Net.Codecrete.QrCodeGenerator;
using System.Diagnostics.CodeAnalysis;

namespace BrideMex.Account.Application.Common.Extensions;

[ExcludeFromCodeCoverage]
public static class QrCodeExtension
{
    public static string ToSvgQrCode(this string text)
    {
        var qrCode = QrCode.EncodeText(text, QrCode.Ecc.Medium);
        return qrCode.ToSvgString(4);
    }
}
