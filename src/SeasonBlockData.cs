/// <summary>
/// Plain holder for a season block's coin and star counts.
/// </summary>
public class SeasonBlockData
{
    public int Coins;
    public int Stars;

    public SeasonBlockData()
    {
    }

}
