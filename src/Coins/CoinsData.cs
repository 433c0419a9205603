/*
 * Stores the coin count as an encoded string and decodes it on every read. A new instance starts
 * at 250 coins.
 */
using ObscuredPrefs;

namespace Coins
{
  [CryptedData("KEY_PLACEHOLDER", "SALT_PLACEHOLDER")]
  [JsonField(27)]
  public class CoinsData : IPlayerPrefsData
  {
    [JsonField(27)]
    public bool IsDataTransferred;

    private string _coins;

    public CoinsData()
    {
      Coins = 250;
    }

    [JsonField(27)]
    public int Coins
    {
      get { return int.Parse(B64X.Decode(_coins)); }
      set { _coins = B64X.Encode(value.ToString()); }
    }
  }
}
