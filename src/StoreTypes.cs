/// <summary>
/// Store platforms; Google is 0 and therefore the default.
/// </summary>
public enum StoreTypes
{
    Google,
    Ios,
    Yandex,
}
