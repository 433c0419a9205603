// The game's own code, written from its callers: the kind of a cat. Levels store 1 (silver) and
// 2 (gold), 0 meaning no cat; Any matches both in level targets. The cat generator names the
// common kind Yeti and the rare one Gremlin: they are the silver and the gold cat.
public enum CatType
{
    Silver = 1,
    Gold = 2,
    Any = 3,
    Yeti = Silver,
    Gremlin = Gold
}
