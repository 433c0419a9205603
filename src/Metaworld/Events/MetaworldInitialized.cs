/*
 * Data-less event published once the metaworld map has finished setup.
 */
namespace Metaworld.Events
{
	public class MetaworldInitialized
	{
		
	}
}
