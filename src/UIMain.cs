/*
 * Shows acquired items flying from this object's centre into the bag, plays a gold animation once,
 * and shows or hides a QR scan view. AcquireItems places one icon per list entry, staggers their
 * flights by delayTime, and keeps modifyLayer shown until the last flight's scheduled end. Other
 * scripts reach it through the static main, which Awake sets, so Awake must have run before calls
 * such as the wheel's claim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PopFish;
using DG.Tweening;

public class UIMain : MonoBehaviour
{
	public static UIMain main;

	public GameObject			bag;
	public ModifyLayer			modifyLayer;
	public Animation			goldAnim;
	public Transform 			qrScanTrans;

	public float flyTime = 0.7f;
	public float initTime = 0.5f;
	public float delayTime = 0.1f;

	void Awake()
	{
		main = this;
	}

	public void AcquireItems(List<int> items)
	{
		modifyLayer.SwitchShow(true);

		// This is the time the last icon lands: its start delay, initTime + (n-1)*delayTime, plus
		// flyTime. With the defaults and 3 items this is 0.5 + 2*0.1 + 0.7 = 1.4 s; an empty list
		// gives 1.1 s.
		float setDelayTime = flyTime + initTime + (items.Count - 1) * delayTime;

		for (int i = 0; i < items.Count; i++)
		{
			int itemId = items[i];

			string itemType = PopUtils.ConvertItemTypeString((ItemType)itemId);
			string itemString = "Icon_" + itemType;
			GameObject item = ContentAssistant.main.GetItem(itemString, true);

			RectTransform rt = item.GetComponent<RectTransform>();
			// Setting parent keeps the world position, so the local position and scale are reset
			// afterwards to put every icon at this object's centre at size 1.
			item.transform.parent = transform;
			rt.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			rt.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

			// Icon i waits initTime + i*delayTime, so the icons leave one after another.
			FlyToTarget(item, bag, flyTime, initTime + delayTime * i);
		}

		StartCoroutine(CloseSetting(setDelayTime));
	}

	public void FlyToTarget(GameObject item,GameObject target,float time,float delayTime)
	{		
		StartCoroutine(StartFlyToTarget(item,target,time,delayTime));
	}

	IEnumerator StartFlyToTarget(GameObject item,GameObject target,float time,float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		Sequence sequence = DOTween.Sequence();
		// The target position is read when the delay ends, not when AcquireItems ran, and the item
		// goes back to ContentAssistant only after the move completes.
		Tweener tweener1 = item.transform.DOMove(target.transform.position,time);
		sequence.Append(tweener1);
		sequence.OnComplete(delegate(){
			ContentAssistant.main.DestroyItem(item);
		});
	}


	IEnumerator CloseSetting(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		modifyLayer.SwitchShow(false);
	}

	public void AcquireGoldBar()
	{
		if (goldAnim != null)
		{
			goldAnim.gameObject.SetActive(true);
			goldAnim.Play("GoldFly");

			StartCoroutine(DestroyRoutine());
		}
	}

	IEnumerator DestroyRoutine()
	{
		// Polls once per frame until the animation has finished, then hides its object again.
		while (goldAnim.isPlaying)
		{
			yield return 0;
		}

		goldAnim.gameObject.SetActive(false);
	}

	public void ShowQRScan()
	{
		qrScanTrans.gameObject.SetActive(true);
		qrScanTrans.FindChild("DeviceCamera").GetComponent<PopDeviceCameraController>().TurnOnCamera();
	}

	public void HideQRScan()
	{
		qrScanTrans.gameObject.SetActive(false);
	}

	public void wxLogin(string s)
	{
		SnsWeChatImp.finishLogin (s);
	}
}
