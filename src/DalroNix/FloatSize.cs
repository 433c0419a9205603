/*
 * Lists the two floating-point widths a value can use, double or single.
 */
using System;

namespace DalroNix
{
	public enum FloatSize
	{
		Double,
		Single
	}
}
