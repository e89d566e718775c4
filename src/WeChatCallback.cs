// Content of the server's reply to a WeChat pay confirmation (ResponseWeChatPayConfirm); the game reads none of its fields.
using System;

public class WeChatCallback : EventArgs
{
}
