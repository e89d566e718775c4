// Stand-in for UnityEngine.WebCamTexture: the device camera; it only keeps whether it plays (no picture).
namespace UnityEngine
{
    public class WebCamTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("WebCamTexture: camera on"); }
        public void Stop() { isPlaying = false; }
    }
}
