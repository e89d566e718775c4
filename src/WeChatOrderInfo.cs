// Content of the server's reply to a sent WeChat trade number (ResponseSendTradeNoWX); the game reads none of its fields.
using System;

public class WeChatOrderInfo : EventArgs
{
}
