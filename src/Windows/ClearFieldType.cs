/*
 * Lists the four clear-field kinds: bombs, cats, owls and sands.
 */
namespace Windows
{
	public enum ClearFieldType
	{
		Bombs,
		Cats,
		Owls,
		Sands
	}
}
