/*
 * Declares a single parameterless Update method for Spine objects.
 */
namespace Spine {
public interface IUpdatable {
	void Update ();
}
}
