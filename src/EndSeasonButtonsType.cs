// The game's own code, written from its callers: which buttons the end of the last open season
// shows on the map.
public enum EndSeasonButtonsType
{
    NeedToCompleteSeason,
    NewVersionSoon
}
