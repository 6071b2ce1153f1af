/*
 * Shows the player's gift list or gift history as a scrollable column of rows cloned from a hidden
 * template. GetList and GetHistory first destroy the existing rows and reset the panel, then start
 * a JSON request keyed by the device id. The success callback builds rows through CreateIndex,
 * then resizes the clip range and drag collider to fit the row count. Start saves the panel's
 * default position and clip range before the first GetList, because every reload restores them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class GiftWinodw : MonoBehaviour
{
	/// <summary>
	/// Shape of the JSON reply; each entry of present_list becomes one row, and a null reply or
	/// list leaves the window empty.
	/// </summary>
	[Serializable]
	public class Data
	{
		private int page_max;
		public Present[] present_list;
		
		[Serializable]
		public class Present
		{
			public int id;
			public int userId;
			public int senderId;
			public int presentType;
			public int elementId;
			public int elementVolume;
			public int isPending;
			public string insertDatetime;
			public string presentGetTime;
			public string userMessage;
		}
	}

	/// <summary>
	/// Vertical spacing between rows, also used to size the clip range and the drag collider.
	/// </summary>
	private const float indexHeight = 105.0f;

	private Vector3 draggablePanelDefaultPosition;
	private Vector4  draggablePanelDefaultClipRange; 

	public UIPanel draggablePanel;
	public UIDragPanelContents dragCollider;
	public UILabel giftTabLabel;
	public UILabel recordTabLabel;
	public MessageWindow messageWindow;
	public GiftIndex indexOriginal;
	private List<GiftIndex> indexList = new List<GiftIndex>();
	private JsonOperation jsonOperation;

	public GameObject openButton;

	public UILabel newLabel;

	void Start () 
	{
		giftTabLabel.text = MainManager.instance.GetLanguageIsJapanese(true) == true ? "プレゼント" : "GIFT";
		recordTabLabel.text = MainManager.instance.GetLanguageIsJapanese(true) == true ? "りれき" : "RECORD";

		if(indexOriginal.gameObject.activeSelf == true){
			indexOriginal.gameObject.SetActive(false);
		}
		draggablePanelDefaultPosition = draggablePanel.transform.localPosition;
		draggablePanelDefaultClipRange = draggablePanel.clipRange;

		GetList();
	}

	void Update ()
	{

	}

	void LateUpdate ()
	{
	}
	
	private void GetList ()
	{
		for(int i=0; i<indexList.Count; ++i)
		{
			Destroy(indexList[i].gameObject);
		}
		indexList.Clear();

		// Stops any running spring motion so it cannot pull the panel away from the position
		// restored next.
		if(draggablePanel.GetComponent<SpringPanel>() != null) {
			draggablePanel.GetComponent<SpringPanel>().enabled = false;			
		}

		draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
		draggablePanel.clipRange = draggablePanelDefaultClipRange;

		jsonOperation = JsonManager.Create("http://203.0.113.10:8080/pandajewelsweb/rest/user/requestPresentList", GetListSuccess,
		                                   "device_id", Global.deviceId);
		jsonOperation.Start();
	}

	private void GetListSuccess (JsonOperation jo)
	{
		Data data = jo.GetJson<Data>();
	
		CreateIndex(data);
		// The gift list shows no received time, so each row's get-time label is blanked after
		// filling.
		for(int i=0; i<indexList.Count; ++i){
			indexList[i].getTimeLabel.text = string.Empty;
		}

		UpdatePanelClipRange();
		UpdateDragCollider();

		// The new marker follows whether any gift is listed; the stored flag is only ever set
		// here, never cleared.
		bool active = indexList.Count > 0;
		if(newLabel.gameObject.activeSelf != active){
			newLabel.gameObject.SetActive(active);
		}

		if(indexList.Count > 0){
			PlayerPrefs.SetInt("plesentIconActive", 1);
		}
	}

	private void GetHistory ()
	{
		for(int i=0; i<indexList.Count; ++i)
		{
			Destroy(indexList[i].gameObject);
		}
		indexList.Clear();
		
		if(draggablePanel.GetComponent<SpringPanel>() != null) {
			draggablePanel.GetComponent<SpringPanel>().enabled = false;			
		}
		
		draggablePanel.transform.localPosition = draggablePanelDefaultPosition;
		draggablePanel.clipRange = draggablePanelDefaultClipRange;
		
		jsonOperation = JsonManager.Create("http://203.0.113.10:8080/pandajewelsweb/rest/user/requestPresentHistory", GetHistorySuccess,
		                                   "device_id", Global.deviceId);
		jsonOperation.Start();
	}
	
	private void GetHistorySuccess (JsonOperation jo)
	{
		Data data = jo.GetJson<Data>();

		CreateIndex(data);
		// History rows are hidden through GiftIndex.Hide and lose their insert time.
		for(int i=0; i<indexList.Count; ++i){
			indexList[i].Hide();
			indexList[i].insertTimeLabel.text = string.Empty;
		}

		UpdatePanelClipRange();
		UpdateDragCollider();
	}

	private void CreateIndex(Data data)
	{
		if(data == null || data.present_list == null){
			return;
		}

		for(int i=0; i<data.present_list.Length; ++i){
			GiftIndex obj = Instantiate(indexOriginal) as GiftIndex;
			obj.transform.parent = indexOriginal.transform.parent;
			obj.transform.localScale = indexOriginal.transform.localScale;
			// Each row sits indexHeight below the previous one, counted from rows already in
			// indexList, so the third row lands 210 units below the template.
			obj.transform.localPosition = (indexOriginal.transform.localPosition + Vector3.down * indexHeight * indexList.Count);
			obj.gameObject.SetActive(true);

			obj.textLabel.text = data.present_list[i].userMessage;
			obj.insertTimeLabel.text = data.present_list[i].insertDatetime;
			obj.getTimeLabel.text = data.present_list[i].presentGetTime;
			obj.id = data.present_list[i].id;
			obj.presentType = data.present_list[i].presentType;
			obj.elementId = data.present_list[i].elementId;
			obj.elementVolume = data.present_list[i].elementVolume;
			
			obj.getCountLabel.text = obj.elementVolume.ToString ();
			
			BuyButton.SetSpriteName (obj.icon, (BuyButton.Category)obj.presentType, obj.elementId);
			
			// Known categories keep the row as filled; any other presentType value is turned into
			// an unsupported row by NotSupport.
			switch ((BuyButton.Category)obj.presentType) {
				case BuyButton.Category.ContinueTicket:
					break;
				case BuyButton.Category.LifeUp:
					break;
				case BuyButton.Category.Hammer:
					break;
				case BuyButton.Category.Rainbow:
					break;
				case BuyButton.Category.LifeLimitPlus:
					break;
				case BuyButton.Category.Diamond_1:
					break;
				case BuyButton.Category.StageUnlock:
					break;
				default:
					NotSupport(obj);
					break;
			}

			indexList.Add(obj);
		}
	}

	private void NotSupport (GiftIndex index)
	{
		index.textLabel.text = MainManager.instance.GetLanguageIsJapanese(false) ? "バージョン未対応" : "Version not supported";
		index.icon.spriteName = "block_24_1";
		// Removes the get button so an unsupported row offers no action.
		Destroy(index.getButton.gameObject);
	}

	private void UpdatePanelClipRange ()
	{
		// With fewer than five rows the clip shrinks to fit them: for three rows its centre y is
		// 105*3*-0.5+15 = -142.5 and its height 315+30 = 345; five or more keep the default
		// restored in GetList.
		if(indexList.Count < 5) {
			draggablePanel.clipRange = new Vector4(draggablePanel.clipRange.x, indexHeight * indexList.Count * -0.5f + 15, draggablePanel.clipRange.z, indexHeight * indexList.Count + 30);
		}
	}

	private void UpdateDragCollider ()
	{
		// The collider's height equals the total row height, so dragging covers every row.
		dragCollider.transform.localScale = new Vector3(dragCollider.transform.localScale.x, indexHeight * indexList.Count, dragCollider.transform.localScale.z); 
	}

	private void ClickOpenButton ()
	{
		if(newLabel.gameObject.activeSelf){
			newLabel.gameObject.SetActive(false);
		}
		messageWindow.openFlag = true;
		GetList();
	}
}
