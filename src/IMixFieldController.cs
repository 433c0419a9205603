using System;

/// <summary>
/// Shuffles the field; the callback runs when the shuffle ends.
/// </summary>
public interface IMixFieldController
{
	void MixField(Action callback);
}
