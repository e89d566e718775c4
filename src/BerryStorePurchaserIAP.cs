/*
 * Handles one purchasable product: it shows the price and starts a purchase through the active
 * SDK. Refresh looks up productIdifier in BerryStoreAssistant's price table, writes the price
 * label and keeps the price as an integer. Purchase branches on SDKCenter's current SDK type; most
 * branches send a start request over MySocket, and the YSDK branch also calls SDKPay. The socket
 * result handlers detach themselves from StorePurchaserIApAdapter. On success they invoke the
 * inspector event if it has listeners, and otherwise they report analytics and refresh item
 * counters.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SDKCenter;
using static OppoSDK;
using static YSDK;

public class BerryStorePurchaserIAP : MonoBehaviour
{
    public Text price;
    public Button purchaseButton;

    public string goodId;
    public int goodCount;
    public string productIdifier;

    public UnityEvent onPurchaseSuccess = new UnityEvent();

    string currency;
    string value;
    string oid;
    /// <summary>
    /// Parsed integer price: a table entry of "6" shows "¥ 6.00" and sets priceInt to 6. It stays
    /// at its old value, 0 by default, when the product has no entry.
    /// </summary>
    int priceInt;

    static CallBack ra;
    static CallBack rb;


    void Start()
    {
        purchaseButton.onClick.AddListener(Purchase);
        // Refresh also runs in OnEnable, so the label is current each time the panel shows.
        Refresh();
    }

    private void OnEnable()
    {
        Refresh();
    }

    void Purchase()
    {
       
        Debug.LogError(price.text);
        switch (SDKCenter.Instance.CurrentSDK)
        {
            case SDKType.OppoSDK:
                RequestOppoStart request_oppoStart = new RequestOppoStart(productIdifier);
                MySocket.main.Send(request_oppoStart);
                // The Oppo branch stores the price in a static field on OppoOrderAssistant for
                // later steps to read.
                OppoOrderAssistant.priceInt = priceInt;

                break;

            case SDKType.YSDK:
                Debug.LogError("当前使用 YSDK购买");

                // The price comes from Price_currency indexed by priceInt, so priceInt must be a
                // valid index. If no price was found, index 0 is used.
                YSDKOrder info = new YSDKOrder(
                    "1",
                    BerryStoreAssistant.main.Price_currency[priceInt].ToString(),
                    false);


                // The start request goes to the server before SDKPay runs. SDKPay's success
                // callback completes the order through YSDKOrderAssistant, and its failure
                // callback only logs.
                RequestMidasPayStart request_ios = new RequestMidasPayStart(productIdifier);
                Debug.LogError("ipa value:" + request_ios.iap);
                MySocket.main.Send(request_ios);

                SDKCenter.Instance.SDKPay(JsonUtility.ToJson(info),

                    delegate() {
                        YSDK.YSDKOrderAssistant.Complete();
                    },

                    delegate() {
                        Debug.LogError("购买失败");
                    }
                );

                break;


            case SDKType.VivoSDK:

                break;
            case SDKType.MeiZu:
                // In debug mode SDKPay gets a fixed pay record and no callbacks. Otherwise a start
                // request carries the MeizuSDK user id, the product id and the player's userId.
                if (SDKCenter.Instance.isDebug)
                {
                    MeizuSDK.MeizuPayInfo info1 = new MeizuSDK.MeizuPayInfo();
                    info1.amount = "10";
                    info1.appid = "YOUR_MEIZU_APP_ID";
                    info1.buyCount = 1;
                    info1.createTime = 201533366;
                    info1.orderId = "1";
                    info1.payType = 1;
                    info1.perPrice = "30";
                    info1.productBody = "body";
                    info1.productId = "54";
                    info1.productSubject = "da";
                    info1.productUnit = "1";
                    info1.sign = "dsadad";
                    info1.signType = "MD5";
                    info1.uid = "26360";

                    SDKCenter.Instance.SDKPay(JsonUtility.ToJson(info1), null, null);
                }
                else
                {
                    RequestMeizuStart request_meizuStart = new RequestMeizuStart(MeizuSDK.Userinfo.meizuId, productIdifier, PopUserManager.main.popUser.userId.ToString());
                    MySocket.main.Send(request_meizuStart);
                }
                break;
        }
    }

    public void Refresh()
    {
        // "N/A" is set first, so a product missing from the table keeps that label.
        price.text = "N/A";
        if (BerryStoreAssistant.main.marketItemPrices.ContainsKey(productIdifier))
        {
            price.text = "¥ " + BerryStoreAssistant.main.marketItemPrices[productIdifier] + ".00";
            // int.Parse throws if the stored price is not a whole number, for example "6.5".
            priceInt = int.Parse(BerryStoreAssistant.main.marketItemPrices[productIdifier]);
        }
    }

    void OnSocketSuccess()
    {
        Debug.Log("Purchase request success! ");

        StorePurchaserIApAdapter.onPurchaseSuccess -= OnSocketSuccess;
        StorePurchaserIApAdapter.onPurchaseFailed -= OnSocketSuccess;

        // GetPersistentEventCount counts only listeners assigned in the inspector. Listeners added
        // at runtime with AddListener don't count, and alone they lead to the fallback instead.
        if (onPurchaseSuccess != null && onPurchaseSuccess.GetPersistentEventCount() > 0)
        {
            onPurchaseSuccess.Invoke();
        }
        else
        {
            OnPurchaseSuccess();
        }
    }

    void OnPurchaseSuccess()
    {
        Debug.Log("OnPurchaseSuccess");

        // Analytics are sent only when a user exists and oid, currency and value are all
        // non-empty.
        if (
            PopUserManager.main.popUser != null
            && !string.IsNullOrEmpty(oid)
            && !string.IsNullOrEmpty(currency)
            && !string.IsNullOrEmpty(value))
        {
            SpineSDK.main.SDKAnalyticsPay(
                PopUserManager.main.popUser.userId.ToString(), "0", "0",
                SpineSDK.GameServerName, oid, currency, value, "ios",
                SpineSDK.GameCurrency, goodCount.ToString(), PopUserManager.main.popUser.diamond.ToString());
        }
        ItemCounter.RefreshAll();

    }

    void OnSocketFail()
    {
        Debug.Log("Purchase request failed!");

        StorePurchaserIApAdapter.onPurchaseSuccess -= OnSocketSuccess;
        StorePurchaserIApAdapter.onPurchaseFailed -= OnSocketSuccess;
    }
}
