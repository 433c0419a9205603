/*
 * Draws three integers in [min, max] and nudges duplicates apart, wrapping from max back to min.
 * CheckR2 bumps r2 when it equals r1. Next, r3 is moved off r1, and then r2 is moved off r3 and
 * checked against r1 again. If any pair is still equal, both the before and after values are
 * logged as an error.
 */
using UnityEngine;

public class RandomizeHelper
{
    public void Get3Random(int min, int max, out int r1, out int r2, out int r3)
    {
        // Unity's integer Random.Range excludes its upper bound, so max + 1 makes max reachable.
        r1 = Random.Range(min, max + 1);
        r2 = Random.Range(min, max + 1);
        r3 = Random.Range(min, max + 1);

        bool ffails = false;
        string first = string.Format("{0} {1} {2}",r1,r2,r3);

        ffails = CheckR2(min, max, ref r1, ref r2);
        
        if(r1 == r3)
        {
            if (r3 < max)
            {
                r3 += 1;
            }
            else
            {
                r3 = min;
            }
        }

        // With min 1, max 3 and draws 2,2,2, r2 becomes 3, r3 becomes 3, and then r2 wraps to 1,
        // giving 2,1,3.
        if(r2== r3)
        {
            ffails = true;
            if (r2 < max)
            {
                r2 += 1;
            }
            else
            {
                r2 = min;
            }

            if (CheckR2(min, max, ref r1, ref r2))
                ffails = true;
        }


        string second = string.Format("{0} {1} {2}", r1, r2, r3);


        if (r1 == r2 || r2 == r3 || r3 == r1)
        {
            Debug.LogError(string.Format("fail: {0}\n{1}",first,second));
        }

        else if (ffails)
        {
            Log.Info(string.Format("success: {0}\n{1}", first, second));
        }

    }

    /// <summary>
    /// Returns true when it had to move r2; r1 is passed by ref but never changed.
    /// </summary>
    bool CheckR2(int min, int max,ref int r1,ref int r2)
    {
        if (r1 == r2)
        {
            if (r2 < max)
            {
                r2 += 1;
            }
            else
            {
                r2 = min;
            }

            return true;
        }

        return false;
    }
}
