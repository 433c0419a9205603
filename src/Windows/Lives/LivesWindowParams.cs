/*
 * Carries why the lives window opened, for its analytics and request calls.
 */
using SmartLocalization;
using UnityEngine;

namespace Windows.Lives {
	public partial class LivesWindowParams : BaseWindowParams {

		public LivesWindowCallReason CallReason;
		
		public LivesWindowParams (LivesWindowCallReason callReason) {
			CallReason = callReason;
		} 
	}
}
