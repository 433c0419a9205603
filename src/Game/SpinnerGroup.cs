/*
 * Holds the SpinnerGroupData given at construction; only this class can reassign it.
 */
namespace Game
{
    public class SpinnerGroup
    {
        public SpinnerGroup(SpinnerGroupData spinnerGroupData)
        {
            SpinnerGroupData = spinnerGroupData;
        }

        public SpinnerGroupData SpinnerGroupData { get; private set; }
    }
}
