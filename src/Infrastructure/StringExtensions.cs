// The game's own string helpers (no file of the project held them), written from their callers:
// friend names are shown as name.FirstCharToUpper().CutToLength(n).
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
