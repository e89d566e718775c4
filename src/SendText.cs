/*
 * At start, if no socket is assigned in the inspector, takes the shared ConnectSocket instance and
 * sends it a fixed ASCII connect message.
 */
using UnityEngine;
using System.Text;

public class SendText : MonoBehaviour {

	public ConnectSocket mySocket;
	private float rx, ry, bx, by;
	// Use this for initialization
	void Start () {

		if(mySocket == null)
		{
			mySocket = ConnectSocket.getSocketInstance();
			byte[] outBytes = Encoding.ASCII.GetBytes("<#CONNECT#>");
			mySocket.sendMSG(outBytes);
		}
	}
}
