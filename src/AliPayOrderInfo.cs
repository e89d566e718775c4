// Content of the server's reply to a completed Alipay payment (ResponseAliPayComplete); the game reads none of its fields.
using System;

public class AliPayOrderInfo : EventArgs
{
}
