/*
 * One row of a gift list. Clicking sends a claim request with the row's present id, then at once
 * greys the row and destroys its get button. When the server replies successfully,
 * BuyButton.GetItem grants the item, using presentType as the category.
 */
using UnityEngine;
using ObveZa.MonoBehaviour;
using ObveZa.MonoBehaviour.WWW.Json;

public class GiftIndex : MonoBehaviour
{
    public UILabel textLabel;
    public UILabel insertTimeLabel;
    public UILabel getTimeLabel;
    public UILabel getCountLabel;
    public UISprite icon;
    public UISprite background;
    public TouchMessage getButton;

    public int id;
    public int presentType;
    public int elementId;
    public int elementVolume;
    public int isPending;

    JsonOperation jsonOperation;

    void Start()
    {
        UILabel getButtonText = null;
        // The button label is set only when a get button and a UILabel beneath it both exist.
        if (getButton != null)
        {
            getButtonText = getButton.GetComponentInChildren<UILabel>();
        }
        if (getButtonText != null)
        {
            getButtonText.text = MainManager.instance.GetLanguageIsJapanese(true) ? "受け取る" : "Get";
        }
    }

    void Update()
    {

    }

    void OnClick()
    {
        GetGift();
        // Hide runs right after the request starts, not on its reply, so the row is greyed even if
        // the claim fails.
        Hide();
    }

    void GetGift()
    {
        jsonOperation = JsonManager.Create("http://203.0.113.10:8080/pandajewelsweb/rest/user/requestPresentItem", OnSucceedGetGift, new string[]{
            "device_id", Global.deviceId,
            "present_id", id.ToString(),
        });
        jsonOperation.Start();
    }

    private void OnSucceedGetGift(JsonOperation jo)
    {
        // presentType is cast directly to BuyButton.Category, so its numbers must match that enum.
        BuyButton.GetItem((BuyButton.Category)presentType, elementId, elementVolume);
    }

    public void Hide()
    {
        icon.color = new Color(.5f, .5f, .5f);
        background.color = new Color(.5f, .5f, .5f);
        Destroy(getButton.gameObject);
    }
}
