using System.Collections;

namespace Match3.Damage.Patterns.Patterns
{
    /// <summary>
    /// What a damage pattern is given: the nodes of its group and what its kind needs besides.
    /// </summary>
    public abstract class PatternParams
    {
    }

    /// <summary>
    /// The way a group's cells are damaged (all at once, line by line, from the centre out, by
    /// fireballs ...); it ends when its last hit has been dealt.
    /// </summary>
    public abstract class Pattern
    {
        public abstract IEnumerator CoDealDamage(PatternParams @params);
    }
}
