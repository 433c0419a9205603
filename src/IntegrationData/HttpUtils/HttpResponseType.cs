namespace IntegrationData.HttpUtils
{
	/// <summary>
	/// Классификация ответов сервера
	/// </summary>
	public enum HttpResponseType
	{
		/// <summary>
		/// Положительный ответ
		/// </summary>
		Success,

		/// <summary>
		/// Ошибка
		/// </summary>
		Error,

		/// <summary>
		/// Прерывание по таймауту
		/// </summary>
		Timeout
	}
}
