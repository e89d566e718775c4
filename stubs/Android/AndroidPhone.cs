// Stand-in for the phone's channel-SDK side: the stand-in account that the vendor sign-ins answer with
// (env GAME_ACCOUNT_ID, GAME_ACCOUNT_NAME), the registry of the vendor Java classes, and their answers to SDKCenter.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class AndroidPhone
	{
		/// <summary>The game object the channel SDK's Java side answers, as the Java code names it.</summary>
		public const string SDKCenterObject = "SDKCenter";

		/// <summary>The stand-in account's id (env GAME_ACCOUNT_ID, default "guest-0001").</summary>
		public static string AccountId { get { return Env("GAME_ACCOUNT_ID", "guest-0001"); } }

		/// <summary>The stand-in account's name (env GAME_ACCOUNT_NAME, default "Player").</summary>
		public static string AccountName { get { return Env("GAME_ACCOUNT_NAME", "Player"); } }

		/// <summary>Registers every Java class stand-in; AndroidJava runs it once, before its first use.</summary>
		internal static void RegisterStandIns()
		{
			AndroidJava.Register(YSDKController.ClassName, YSDKController.Handle);
			AndroidJava.Register(OppoSDKController.ClassName, OppoSDKController.Handle);
			AndroidJava.Register(VivoSDKController.ClassName, VivoSDKController.Handle);
			AndroidJava.Register(MeizuSDKController.ClassName, MeizuSDKController.Handle);
			AndroidJava.Register(UnityPlayerActivity.ClassName, UnityPlayerActivity.Handle);
		}

		static string Env(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		/// <summary>Java's UnityPlayer.UnitySendMessage to SDKCenter: the answer arrives a frame later.</summary>
		internal static void Answer(string method, string message)
		{
			AndroidJava.UnitySendMessage(SDKCenterObject, method, message);
		}

		/// <summary>An object as the Java side writes it for the game (a JSON object of its fields).</summary>
		internal static string Json(object value)
		{
			return JsonConvert.SerializeObject(value);
		}

		/// <summary>The "GetInstance" that the SDK classes have: the one Java object of that class.</summary>
		internal static AndroidJavaObject Instance(string className)
		{
			return new AndroidJavaObject(className);
		}

		/// <summary>A payment: answers SDKPayResult "0" (unpaid) a frame later, unless a test made Billing answer paid.</summary>
		internal static void Pay(string vendor, string orderJson)
		{
			Billing.Answer(vendor, orderJson, (r, m) => Answer("SDKPayResult", "1"), (r, m) => Answer("SDKPayResult", "0"));
		}

		/// <summary>A method the stand-in has no answer for: it answers nothing.</summary>
		internal static object Unknown(string className, string method)
		{
			if (method != "<init>") Debug.Log("Android stand-in " + className + ": " + method + " answers nothing");
			return null;
		}
	}
}
