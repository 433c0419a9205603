/*
 * Mixes the field with a completion callback and exposes an IsMixing flag.
 */
using System;

public interface IMixFieldController
{
	bool IsMixing
	{
		get;
	}

	void MixField(Action callback);
}
