/*
 * Empty base type that each window's parameter class derives from.
 */
namespace Mitaro.TreasureHunters.Windows
{
  public abstract class BaseWindowParams
  {
  }
}
