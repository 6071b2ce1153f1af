/*
 * Holds only JSON shapes for event data: EventInformation wraps one EventInfoBean, which has an id
 * and four date strings.
 */
using UnityEngine;

public class EventRankingManager : MonoBehaviour {
	/// <summary>
	/// イベント情報 (日時は MM-dd-HH)
	/// </summary>
	public class EventInfoBean {
		public int		eventId;
		public string	ttlStartDatetime;
		public string	ttlEndDatetime;
		public string	eventStartDatetime;
		public string	eventEndDatetime;
	}
	public class EventInformation {
		public EventInfoBean EventInfoBean;
	}
}
