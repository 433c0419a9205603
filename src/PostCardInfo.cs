/*
 * Card data with a price; any Price of zero or below counts as free.
 */
using System;
[Serializable]
public class PostCardInfo
{
    public int CardId;
    public string SpriteName;
    public int Price;
    public string VkName;

    public bool IsFree()
    {
        return Price <= 0;
    }
}
