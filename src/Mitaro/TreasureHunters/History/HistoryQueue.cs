/*
 * Queue capped at 100 items: Enqueue drops the oldest item once the count passes 100. Because the
 * method is declared with new, the cap applies only to calls made through a HistoryQueue
 * reference.
 */
using System.Collections;
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.History
{
    public class HistoryQueue<T> : Queue<T>
    {
        const int HISTORY_LENGTH = 100;

        public HistoryQueue()
        {
        }

        public new void Enqueue(T item)
        {
            base.Enqueue(item);
            if (base.Count > HISTORY_LENGTH)
            {
                base.Dequeue();
            }
        }
    }
}
