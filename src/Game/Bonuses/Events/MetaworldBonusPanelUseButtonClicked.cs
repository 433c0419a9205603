namespace Game.Bonuses.Events
{
	/// <summary>
	/// Вызывается когда игрок нажимает кнопку "Применить" в панели выбранного бонуса
	/// </summary>
    public class MetaworldBonusPanelUseButtonClicked
    {
    } 
}
