/*
 * Numbers binary JSON tags explicitly from 1; the values 0 and 8 name no member.
 */
using System;

namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
		String = 9,
		Number = 10,
	}
}
