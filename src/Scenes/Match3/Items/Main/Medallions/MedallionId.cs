/*
 * Medallion shapes numbered 0 to 2, plus Any at 3.
 */
namespace Scenes.Match3.Items.Main.Medallions
{
	public enum MedallionId
	{
					Circle,
					Triangle,
					Square,
					Any
	}
}
