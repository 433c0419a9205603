// The game's own code, written from its callers: the kinds of in-game bonus (bonus panels,
// bonus controllers, replays and analytics). The numbers follow the bonus list of the newer
// game (None sits between the real bonuses), since replays store the value as an int.
public enum BonusType
{
    Single,
    Line,
    Mixer,
    None,
    CrossLines,
    Rhombus
}
