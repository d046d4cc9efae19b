namespace BrideMex.SharedUI.Utilities;

/// <summary>
/// Counts the SMS pages a text takes: 160 characters in one page or 153 a page when split, in
/// the GSM 7-bit alphabet; 70 and 67 when any character needs Unicode (UCS-2).
/// </summary>
public static class SmsCharCountUtil
{
    private const string Gsm7 = "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà";
    private const string Gsm7Extended = "^{}\\[~]|€\f";

    public static int PageCount(string? text)
    {
        var (length, single, multi) = Measure(text);
        return length <= single ? 1 : (length + multi - 1) / multi;
    }

    /// <summary>Characters still free on the last page.</summary>
    public static int CharLeftToFillPage(string? text)
    {
        var (length, single, multi) = Measure(text);
        return length <= single ? single - length : PageCount(text) * multi - length;
    }

    /// <summary>Length in encoded characters (extended GSM characters count twice) and the page sizes.</summary>
    private static (int Length, int Single, int Multi) Measure(string? text)
    {
        text ??= string.Empty;
        if (text.All(c => Gsm7.Contains(c) || Gsm7Extended.Contains(c)))
        {
            return (text.Length + text.Count(Gsm7Extended.Contains), 160, 153);
        }

        return (text.Length, 70, 67);
    }
}
