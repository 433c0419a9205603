/*
 * Declares one method that returns the history as a string.
 */
namespace History {
	public interface IHistoryController {
		string GetCompressedHistory ();
	}
}
