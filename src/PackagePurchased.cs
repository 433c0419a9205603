/// <summary>
/// Информация о приобретенных пакетах бустеров и жизней
/// </summary>
public class PackagePurchased
{
    /// <summary>
    /// Цена пакета
    /// </summary>
    public int Price;
    /// <summary>
    /// Кол-во в пакете
    /// </summary>
    public int Count;
    /// <summary>
    /// Тип бустера
    /// </summary>
    public BonusType BonusType;
    /// <summary>
    /// Если true, то это жизни, если false, то бустер
    /// </summary>
    public bool Lives;
}
