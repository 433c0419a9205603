/*
 * Internal interface that only redeclares ToString, which every object already has.
 */
namespace Utils
{
    internal interface ITuple {
        string ToString();
    }
}
