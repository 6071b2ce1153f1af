/*
 * Base for purchase buttons. A click asks the store plugin to buy billingProductId; if the plugin
 * refuses, Failure and then Finally are called at once with null. PurchaseSuccess posts the
 * receipt, with the user id stored by Initialize, and the server's reply goes to the same three
 * handlers.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross.Android {
	public abstract class BillingController : MonoBehaviour {
		public BillingProductId billingProductId;
		private static string userId;

		public abstract void Success(JsonOperation jo);
		public abstract void Failure(JsonOperation jo);
		public abstract void Finally(JsonOperation jo);

		public static void Initialize(string userId) {
			BillingController.userId = userId;
			BillingManager.Initialize(userId);
		}

		void OnClick() {
			OnClickExecute();
		}

		protected virtual void OnClickExecute() {
			if(BillingManager.Purchase(billingProductId.ToString(), name) != true) {
				Failure(null);
				Finally(null);
			}
		}

		// ストアの購入成功: レシートをサーバに反映する
		private void PurchaseSuccess(string receipt) {
			JsonManager.Create(Url.ReflectPurchase, Success, Failure, Finally,
				"user_id", userId, "product_id", billingProductId.ToString(), "receipt", receipt).Start();
		}
	}
}
