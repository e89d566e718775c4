/*
 * Downloads an image with WWW inside a coroutine and hands the texture to a callback. On a
 * download error the callback is never called.
 */
using UnityEngine;
using System.Collections;
using System;

public class SnsImageMgr
{
	public static void LoadImgFromURL(string imgURL, Action<Texture2D> callback)
	{
		Coroutiner.StartCoroutine (LoadImgEnumerator (imgURL, callback));
	}

	public static IEnumerator LoadImgEnumerator(string imgURL, Action<Texture2D> callback)
	{
		WWW www = new WWW (imgURL);

		yield return www;

		if (www.error != null) yield break;
		callback (www.texture);
	}
}
