/// <summary>
/// Post message kinds: Lives is 0 and LivesGift is 1.
/// </summary>
public enum PostMessageType
{
    Lives,
    LivesGift,
}
