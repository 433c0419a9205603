/*
 * Holds history state: a compressed-string cache, a dirty flag that starts true, and an action
 * queue whose length is capped.
 */
using System.Collections.Generic;


namespace History
{
	public class HistoryModel
	{
		public string CompressedHistoryCache;
		public HistoryQueue<ActionData> Actions = new HistoryQueue<ActionData>();
		public bool IsDirty = true;

		public HistoryModel ():base()
		{
		}
	}

	public class HistoryQueue<T>:Queue<T>
	{
		private const int HISTORY_LENGTH = 100;

		public HistoryQueue():base()
		{
		}

		/// <summary>
		/// Enqueue specified item.
		/// </summary>
		/// <param name="item">Item.</param>
		new public void Enqueue(T item)
		{
			base.Enqueue(item);

			// When an add brings the queue to 101 items, the oldest is dequeued, so Count stays at
			// most 100.
			if (Count > HISTORY_LENGTH)
				Dequeue();
		}
	}
}
