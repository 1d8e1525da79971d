namespace system.form {
	// Stand-in for the Tapjoy offerwall: there is no offerwall, so nothing is shown and no balance is ever being fetched.
	public static class TapjoyForm {
		// true while the offerwall balance is being fetched (the form waits)
		public static bool AcquireBalance(){
			return false;
		}

		public static void ShowOfferwall(){
		}
	}
}
