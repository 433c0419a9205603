/*
 * Task ids reuse the numeric values of the matching CellMemberId members, so the two enums can be
 * cast to each other; None is zero.
 */
using DrareRen.Match3;

namespace Scenes.Match3.Tasks
{
    public enum TaskId
    {
        None = 0,
        Coin = CellMemberId.Coin,
        Mark = CellMemberId.Mark,
        Dragon = CellMemberId.Dragon,
        Chain = CellMemberId.Chain,
        Totem = CellMemberId.Totem,
        Shuffle = CellMemberId.Shuffle,
        Cat = CellMemberId.Cat
    }
}
