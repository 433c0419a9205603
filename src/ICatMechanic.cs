/*
 * Supplies the main item types available for the current move.
 */
using System.Collections.Generic;

public interface ICatMechanic
{
	List<ItemType> GetAvailableMainItemsForMove();
}
