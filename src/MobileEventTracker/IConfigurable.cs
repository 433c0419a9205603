/*
 * Marks a type whose Configuration can be read and replaced.
 */
namespace MobileEventTracker
{
	public interface IConfigurable
	{
		Configuration Configuration { get; set; }
	}
}
