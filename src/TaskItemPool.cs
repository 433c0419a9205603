/*
 * Pre-creates 9 animated task items when the component starts.
 */
using UnityEngine;

public class TaskItemPool : BasePool<AnimatedTaskItem>
{
    private void Start()
    {
        for (int i = 0; i < 9; i++)
        {
            CreateInstance();
        }
    }
}
