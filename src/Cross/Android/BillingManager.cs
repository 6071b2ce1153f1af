/*
 * Calls the Android billing plugin, both to set it up with a user id and to start a purchase,
 * whose acceptance comes back as a bool.
 */
namespace Cross.Android {
	public class BillingManager : AndroidBase<BillingManager> {
		protected override string ClassName { get { return "cross.android.billing.BillingPlugin"; } }

		public static void Initialize(string userId) {
			CallStatic("initialize", userId);
		}
		// 購入を受け付けたらtrue (成功はPurchaseSuccessでgameObjectNameに返ってくる)
		public static bool Purchase(string productId, string gameObjectName) {
			return CallStatic<bool>("purchase", productId, gameObjectName);
		}
	}
}
