// The game's own string helpers (no file of the project held them), written from their callers:
// friend names are shown as name.FirstCharToUpper().CutToLength(n); the settings window shows the player's full name
// through StringExtensions.FirstCharsToUpper(name).
public static class StringExtensions
{
    /// <summary>
    /// The text with its first character in upper case; the rest is kept.
    /// </summary>
    public static string FirstCharToUpper(this string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        return char.ToUpper(text[0]) + text.Substring(1);
    }

    /// <summary>
    /// The text with the first character of every space-separated word in upper case; the rest is
    /// kept ("ivan petrov" becomes "Ivan Petrov").
    /// </summary>
    public static string FirstCharsToUpper(this string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        var chars = text.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            if (i == 0 || chars[i - 1] == ' ')
            {
                chars[i] = char.ToUpper(chars[i]);
            }
        }
        return new string(chars);
    }

    /// <summary>
    /// The first length characters of the text; a shorter text is kept whole.
    /// </summary>
    public static string CutToLength(this string text, int length)
    {
        if (text == null || text.Length <= length)
        {
            return text;
        }
        return text.Substring(0, length);
    }
}
