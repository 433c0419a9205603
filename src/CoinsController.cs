/*
 * Shows the user's coin count in a top panel, read from user data on start, and publishes a
 * coins-panel click event when the bank button is clicked.
 */
using UnityEngine;
using TopPanels;

public class CoinsController : TopPanelController 
{
	[SerializeField] private TextMeshController _coins;

	public void UpdateCoins(int value)
	{
		_coins.SetText(value.ToString());
	}

	void BankButtonClick()
	{
		EventPublisher.Publish(new TopPanels.Coins.Events.CoinsPanelClickEvent());
	}

	void Start () 
	{
		this.UpdateCoins(UserDataHolder.GetCoins());
	}
}
