// Interface of a platform SDK's payment: start it with an order JSON, and the phone's answer.
public interface ISDKPay
{
	void Pay(string OrderJson, SDKCenter.CallBack PaySuccess, SDKCenter.CallBack PayFaild);
	void PayReslut(string mark);
}
