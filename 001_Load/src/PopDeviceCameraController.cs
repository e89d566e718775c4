// Shows the device camera's picture for the QR scan.
using System;
using UnityEngine;

public class PopDeviceCameraController : MonoBehaviour
{
	public void TurnOnCamera()
	{
		throw new NotImplementedException();
	}
}
