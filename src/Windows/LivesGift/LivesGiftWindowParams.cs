/*
 * Holds the optional callback LivesGiftWindow runs on close; null skips it.
 */
using SmartLocalization;
using System;
using UnityEngine;

namespace Windows.LivesGift {
	public partial class LivesGiftWindowParams : BaseWindowParams {

		public Action Callback;
		
		public LivesGiftWindowParams (Action callback) {
			Callback = callback;
		} 
	}
}
