// Stand-in for the billing services behind the pay facades: every payment answers unpaid,
// a frame after it was asked. Only a test's own call may make it answer paid.
using System;
using UnityEngine;

public static class Billing
{
	static bool paid;

	/// <summary>For tests only: makes the next payments answer paid.</summary>
	public static void AnswerPaidForTest(bool value) { paid = value; }

	internal static void Answer(string vendor, string product, Action<int, string> success, Action<int, string> failed)
	{
		Debug.Log(vendor + ": pay for " + product);
		Engine.Post(() =>
		{
			if (paid) success?.Invoke(0, "paid");
			else failed?.Invoke(-1, "not paid");
		});
	}
}
