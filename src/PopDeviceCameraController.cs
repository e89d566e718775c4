// Shows the device camera's picture for the QR scan; the camera stops when the scan is hidden.
using UnityEngine;

public class PopDeviceCameraController : MonoBehaviour
{
	WebCamTexture cameraTexture;

	public void TurnOnCamera()
	{
		if (cameraTexture == null)
			cameraTexture = new WebCamTexture();
		cameraTexture.Play();
	}

	void OnDisable()
	{
		if (cameraTexture != null)
			cameraTexture.Stop();
	}
}
