/*
 * Collects the server endpoints the client calls as string constants. Most are full request
 * addresses under per-service web application paths on one shared host and port. The last five are
 * roots rather than method addresses: one for the host itself and one each for the Facebook, ad,
 * Twitter and Line services, ending at the rest segment. One purchase endpoint sits on a separate
 * host.
 */
namespace Cross {
	public class Url {
		/// <summary>
		/// LoadAdTable uses a different web application path from the Ad root below, so it is not
		/// built from that root.
		/// </summary>
		public const string LoadAdTable									= "http://203.0.113.10:8080/pandajewelcustomweb/rest/ad/loadAdTable2";
		public const string Login										= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/login";
		public const string Invite										= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/invite";
		public const string ReflectInviteReward							= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/reflectInviteReward";
		public const string LoadUnreflectedInviteList					= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/loadUnreflectedInviteList";
		public const string ReflectInviteRewardOfRowId					= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/reflectInviteRewardOfRowId";
		public const string RegisterPresentRequest						= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/registerPresentRequest";
		public const string GetRequestPresentList						= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/getRequestPresentList";
		public const string AdmitPresentRequest							= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/admitPresentRequest";
		public const string GetAdmitPresentList							= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/getAdmitPresentList";
		public const string ReleasePresent								= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/releasePresent";
		public const string Feed										= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest/facebook/feed";
		public const string SendMessage									= "http://203.0.113.10:8080/pandajewelslineweb/rest/line/sendMessage";
		/// <summary>
		/// The only constant on another host, so changing the shared host does not move it.
		/// </summary>
		public const string ReflectPurchase								= "http://billing.example:8080/PandaJewelBillingWeb/rest/billing/reflectPurchase";
		public const string Tweet										= "http://203.0.113.10:8080/pandajewelstwitterweb/rest/twitter/tweet";
		public const string Main										= "http://203.0.113.10:8080";
		public const string Facebook									= "http://203.0.113.10:8080/pandajewelsfacebookweb2/rest";
		public const string Ad											= "http://203.0.113.10:8080/pandajewelsadweb/rest";
		public const string Twitter										= "http://203.0.113.10:8080/pandajewelstwitterweb/rest";
		public const string Line										= "http://203.0.113.10:8080/pandajewelslineweb/rest";
	}
}
