using System;
using System.Collections.Specialized;

/// <summary>
/// Reads the "name=value&amp;name=value" strings the Kakao bridge sends (a leading "?" is
/// skipped, names and values are URL-decoded, "+" is a space); a name given twice keeps both values.
/// </summary>
public static class HttpUtil
{
    public static void ParseParameter(string query, out NameValueCollection result)
    {
        result = new NameValueCollection();
        if (string.IsNullOrEmpty(query))
        {
            return;
        }
        if (query.StartsWith("?"))
        {
            query = query.Substring(1);
        }
        foreach (string pair in query.Split('&'))
        {
            if (pair.Length == 0)
            {
                continue;
            }
            int eq = pair.IndexOf('=');
            string name = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            result.Add(Decode(name), Decode(value));
        }
    }

    private static string Decode(string s)
    {
        return Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
