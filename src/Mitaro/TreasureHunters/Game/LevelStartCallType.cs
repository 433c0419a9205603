namespace Game
{
    /// <summary>
    /// Тип вызова окна сеанса игры.
    /// </summary>
    public enum LevelStartCallType
    {
        /// <summary>
        /// Вызов сеанса игры с карты.
        /// </summary>
        FromMap,

        /// <summary>
        /// Перезапуск сеанса игры после проигрыша.
        /// </summary>
        RestartAfterLose,

        /// <summary>
        /// Перезапуск сеанса игры после выхода.
        /// </summary>
        RestartAfterExit
    }
}
