/*
 * Tests the Service request calls against the test server and checks what it stored or sent back.
 * Each request takes success, failure and finally callbacks, and the three handlers below append
 * their name to calls, so a test can assert on the order in which they fired. Replies arrive
 * later, so each test waits with Until on calls, loaded data or the server's recorded rows before
 * asserting.
 */
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using Xunit;

public class ServiceTests : GameTest {
	/// <summary>
	/// Starts empty in every test, because xUnit builds a new instance of the class for each test.
	/// </summary>
	private readonly List<string> calls = new List<string>();
	private void Success(JsonOperation jo) { calls.Add("success"); }
	private void Failure(JsonOperation jo) { calls.Add("failure"); }
	private void Finally(JsonOperation jo) { calls.Add("finally"); }

	[Fact]
	public void UserStatus_ThatWasSent_IsLoadedBack() {
		Service.UpdateUserStatus(Success, Failure, Finally, "1.0", "device-a", "JP", "tama", 12, 345.6, 9999, 30, "a1,a2", "i1");
		Until(() => calls.Contains("finally"));
		Dictionary<string, string> loaded = null;
		// The success lambda stores the reply instead of adding to calls, so this load adds only
		// "finally".
		Service.LoadUserStatusJewel12(jo => loaded = jo.GetJson<Dictionary<string, string>>(), Failure, Finally, "device-a");
		Until(() => loaded != null);
		// The update adds "success" then "finally", and the load adds one more "finally".
		Assert.Equal(new[] { "success", "finally", "finally" }, calls);
		// The 345.6 sent as state02 comes back as "345", with no fraction.
		Assert.Equal(new[] { "12", "345", "9999", "30", "a1,a2", "i1" },
			new[] { loaded["user_state01"], loaded["user_state02"], loaded["user_state03"], loaded["user_state04"], loaded["user_achieve"], loaded["user_items"] });
	}

	[Fact]
	public void DeleteFlagAndFacebookRows_ReachTheServer() {
		// Success and failure are null, so calls.Count == 1 can only come from this request's
		// Finally.
		Service.UpdateUserStatusDeleteFlg(null, null, Finally, "device-d");
		Service.InsertFacebook("fb-1", "req-1", 1, 2, 3, 4, 5, "s1", "s2", "s3", "s4", "s5");
		Service.UpdateFacebookUser();
		Until(() => calls.Count == 1 && server.facebook.Count >= 2);
		Assert.Equal("0", server.status["device-d"]["delete_flg"]);
		Assert.Contains(server.facebook, row => row["api"] == "facebook/insertFacebook" && row["facebook_id"] == "fb-1" && row["string05"] == "s5");
		Assert.Contains(server.facebook, row => row["api"] == "facebook/updateFacebookUser" && row["facebook_id"] == FB.UserId);
	}

	[Fact]
	public void DeviceChange_MovesTheStatusWithTheRightCodes_AndRefusesAWrongOne() {
		Service.UpdateUserStatus(null, null, Finally, "1.0", "old-phone", "JP", "tama", 7, 1, 2, 3, "", "");
		Dictionary<string, string> codes = null;
		// Finally is null here, so the single entry awaited next is the status update's "finally".
		Service.DeviceLoadChangeCode(jo => codes = jo.GetJson<Dictionary<string, string>>(), Failure, null, "old-phone");
		Until(() => codes != null && calls.Count == 1);
		// A wrong change code gives failure then finally, which follow the update's finally
		// already in calls.
		Service.DeviceExecuteDeviceChange(Success, Failure, Finally, "new-phone", codes["invitation_code"], "00000000");
		Until(() => calls.Count == 3);
		Assert.Equal(new[] { "finally", "failure", "finally" }, calls);
		Service.DeviceExecuteDeviceChange(Success, Failure, Finally, "new-phone", codes["invitation_code"], codes["change_code"]);
		// Entries 3 and 4 belong to this second attempt, so calls[3] is its success.
		Until(() => calls.Count == 5);
		Assert.Equal("success", calls[3]);
		Assert.Equal("7", server.status["new-phone"]["user_state01"]);
		Assert.False(server.status.ContainsKey("old-phone"));
	}

	[Fact]
	public void WithNoServer_ARequestEndsInFailureThenFinally() {
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		// Sends requests to a proxy on port 1 of the loopback address, where nothing answers. The
		// old value is put back in finally because the variable is process-wide.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		try {
			Service.LoadUserStatusJewel12(Success, Failure, Finally, "device-a");
			Until(() => calls.Count == 2);
		} finally {
			Environment.SetEnvironmentVariable("http_proxy", proxy);
		}
		Assert.Equal(new[] { "failure", "finally" }, calls);
	}
}
