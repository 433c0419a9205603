/*
 * Clear field window sections: Bomb (0) or Owl (1).
 */
namespace Windows.ClearField.Sections
{
    public enum SectionId
    {
        Bomb,
        Owl
    }
}
