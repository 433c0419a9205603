/// <summary>
/// Тип импровизированного человека в рейтинге
/// </summary>
public enum TopPersonType
{
	/// <summary>
	/// Сам пользователь
	/// </summary>
	Player,

	/// <summary>
	/// Фио с инфой о фб
	/// </summary>
	Friend,

	/// <summary>
	/// Рандомно сгенерированные имя и фамилия
	/// </summary>
	Dummy
}
