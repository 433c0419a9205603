/// <summary>
/// Picks the Russian word form for a count: a last digit of 1 gives nominativ and 2 to 4 give
/// genetiv, while anything else gives plural. Numbers ending in 11 to 19 (mod 100) always give
/// plural, so 21 gives nominativ and 112 gives plural.
/// </summary>
public static class RuHelper
{
    public static string GetDeclension(int number, string nominativ, string genetiv,string plural)
    {
        number %= 100;
        if (number >= 11 && number <= 19)
        {
            return plural;
        }
        
        switch (number % 10)
        {
            case 1:
                return nominativ;
            case 2:
            case 3:
            case 4:
                return genetiv;
            default:
                return plural;
        }

    }
}
