/*
 * Empty base type for the parameter objects that windows cast in Initialize.
 */
namespace Windows_Legacy
{
  public abstract class BaseWindowParams
  {
  }
}
