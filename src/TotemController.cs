/*
 * Tracks registered totems. Once none has a level above zero, it plays the totem sound, publishes
 * one task check for the first totem and asks for every totem to be released.
 */
using System.Collections.Generic;
using System.Linq;
using Events.GameEvents;

public class TotemController
{
	private List<Totem> _totems = new List<Totem>();
	
	public void AddTotem(Totem totem)
	{
		_totems.Add(totem);
	}
	
	public void TotemDamaged()
	{
		if (!IsAllTotemsDestroyed()) return;
		
		SoundController.Play(SoundType.Totem);
		// Only one task check is published for the whole set, using the first totem as its item.
		EventPublisher.Publish(new CheckTask(_totems[0]));
		foreach (var totem in _totems)
		{
			EventPublisher.Publish(new ReleaseItem(totem));
		}
	}
	
	private bool IsAllTotemsDestroyed()
	{
		// True when no totem has a level above 0, including when none are registered.
		return _totems.FirstOrDefault(c => c.Level > 0) == null;
	}
}
