/*
 * Holder that keeps the SpinnerGroupData given to its constructor, readable from outside but
 * settable only by the class.
 */
namespace Game_Legacy
{
    public class SpinnerGroup
    {
        #region Constructors

        public SpinnerGroup(SpinnerGroupData spinnerGroupData)
        {
            SpinnerGroupData = spinnerGroupData;
        }

        #endregion

        #region Properties

        public SpinnerGroupData SpinnerGroupData { get; private set; }

        #endregion
    }
}
