/*
 * Turns four HTML entities back into the apostrophe, double quote, less-than and greater-than
 * characters.
 */
using System.Web;

internal class UHtml
{
    public static string UnHtml(string param)
    {
        return param.Replace("&#39;", "'")
                    .Replace("&quot;", "\"")
                    .Replace("&lt;", "<")
                    .Replace("&gt;", ">");
    }
}
