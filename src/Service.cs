/*
 * Wraps each server call as a static method that builds a JSON request with JsonManager.Create
 * from an endpoint and alternating field-name and value strings, starts it and returns the
 * operation. Numeric arguments are turned into strings before sending. Every method except
 * InsertFacebook forwards success, failure and finally callbacks, and the parameterless
 * UpdateFacebookUser forwards nulls. The methods share no state, so they can be called in any
 * order.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;


/// <summary>
/// サービス
/// </summary>
public static class Service
{
	//*************************************************************************
	// ユーザ情報更新
	//*************************************************************************
	public static JsonOperation UpdateUserStatus(
		System.Action<JsonOperation> success,
		System.Action<JsonOperation> failure,
		System.Action<JsonOperation> @finally,
		string appVer, string deviceId, string country, string userName, int stage, double playTime, int endressScore, int star, string userAchieve, string userItems)
	{
		// json作成
		JsonOperation op = JsonManager.Create (
			                   "http://203.0.113.10:8080/pandajewelsweb/rest/user/updateUserStatus",
                         success, failure, @finally, 
			         "app_ver", appVer,
			         "device_id", deviceId,
			         "country_code", country,
			         "user_name", userName,
			         "user_state01", stage.ToString (),
			         "user_state02", ((int)playTime).ToString (),
			         "user_state03", endressScore.ToString (),
			         "user_state04", star.ToString (),
					 "user_achieve", userAchieve,
			         "user_items", userItems
		         );
		// playTime is truncated toward zero before sending, so 12.9 goes as "12"; the operation is
		// started here, so callers get one that is already running.
		op.Start ();
		return op;
	}

	//*************************************************************************
	// ユーザ情報更新 delete_flg
	//*************************************************************************
	public static JsonOperation UpdateUserStatusDeleteFlg(
		System.Action<JsonOperation> success,
		System.Action<JsonOperation> failure,
		System.Action<JsonOperation> @finally,
		string deviceId)
	{
		// json作成
		JsonOperation op = JsonManager.Create (
			"http://203.0.113.10:8080/pandajewelsweb/rest/user/updateUserStatus",
			success, failure, @finally, 
			"device_id", deviceId,
			"delete_flg", "0"
		);
		// Posts to the same endpoint as UpdateUserStatus, but with only the device id and a
		// delete_flg of "0".
		op.Start ();
		return op;
	}


	//*************************************************************************
	// 情報読み込み
	//*************************************************************************
	public static JsonOperation LoadUserStatusJewel12(
		System.Action<JsonOperation> success,
		System.Action<JsonOperation> failure,
		System.Action<JsonOperation> @finally, string deviceId)
	{
		// Sends only the device id; the reply is handled by whichever callbacks the caller passes.
		JsonOperation op = JsonManager.Create (
			                   "http://203.0.113.10:8080/pandajewelsweb/rest/user/loadUserStatusJewel12",
                         success, failure, @finally,
			         "device_id", deviceId
		         );
		op.Start ();
		return op;
	}


	/// <summary>
	/// InsertFacebook.
	/// </summary>
	/// <param name="facebookId">Facebook identifier.</param>
	/// <param name="requestId">Request identifier.</param>
	/// <param name="int01">Int01.</param>
	/// <param name="int02">Int02.</param>
	/// <param name="int03">Int03.</param>
	/// <param name="string01">String01.</param>
	/// <param name="string02">String02.</param>
	/// <param name="string03">String03.</param>
	/// <param name="string04">String04.</param>
	public static JsonOperation InsertFacebook(
		string facebookId,
		string requestId,
		int int01,
		int int02,
		int int03,
		int int04,
		int int05,
		string string01,
		string string02,
		string string03,
		string string04,
		string string05)
	{
		// Uses the Create overload without callbacks, so the caller can follow the result only
		// through the returned operation.
		JsonOperation op = JsonManager.Create (
			"http://203.0.113.10:8080/pandajewelsweb/rest/facebook/insertFacebook",
			"facebook_id", facebookId,
			"request_id", requestId,
			"int01", int01.ToString (),
			"int02", int02.ToString (),
			"int03", int03.ToString (),
			"int04", int04.ToString (),
			"int05", int05.ToString (),
			"string01", string01,
			"string02", string02,
			"string03", string03,
			"string04", string04,
			"string05", string05
		);
		op.Start ();
		return op;
	}

	/// <summary>
	/// Updates the facebook user.
	/// </summary>
	public static JsonOperation UpdateFacebookUser()
	{
		// Uses the signed-in Facebook id from FB.UserId, with an empty request id and no
		// callbacks.
		return UpdateFacebookUser(FB.UserId, string.Empty, null, null, null);
	}

	public static JsonOperation UpdateFacebookUser(
		string facebookId,
		string requestId,
		System.Action<JsonOperation> success,
		System.Action<JsonOperation> failure,
		System.Action<JsonOperation> @finally)
	{

		JsonOperation op = JsonManager.Create (
			"http://203.0.113.10:8080/pandajewelsweb/rest/facebook/updateFacebookUser",
			success, failure, @finally, 
			"facebook_id", facebookId,
			"request_id", requestId
		);
		op.Start ();
		return op;
	}

	/// <summary>
	/// Devices the load change code.
	/// </summary>
	/// <returns>The load change code.</returns>
	/// <param name="success">Success.</param>
	/// <param name="failure">Failure.</param>
	/// <param name="finally">Finally.</param>
	public static JsonOperation DeviceLoadChangeCode(
		System.Action<JsonOperation> success,
		System.Action<JsonOperation> failure,
		System.Action<JsonOperation> @finally,
		string deviceId)
	{
		// Like LoadUserStatusJewel12, sends only the device id and leaves the reply to the passed
		// callbacks.
		JsonOperation op = JsonManager.Create (
			"http://203.0.113.10:8080/pandajewelsweb/rest/device/loadChangeCode",
			success, failure, @finally,
			"device_id", deviceId
		);
		op.Start ();
		return op;
	}

	public static JsonOperation DeviceExecuteDeviceChange(
		System.Action<JsonOperation> success,
		System.Action<JsonOperation> failure,
		System.Action<JsonOperation> @finally,
		string deviceId,
		string invitationCode,
		string changeCode)
	{
		// The device id, invitation code and change code are passed through without any check
		// here.
		JsonOperation op = JsonManager.Create (
			"http://203.0.113.10:8080/pandajewelsweb/rest/device/executeDeviceChange",
			success, failure, @finally,
			"device_id", deviceId,
			"invitation_code", invitationCode,
			"change_code", changeCode
		);
		op.Start ();
		return op;
	}
}
