/*
 * Scrolls one material's texture along V each frame, with the offset proportional to elapsed time.
 * The rate is 0.5 unless directionChange is set, in which case belt-on and belt-off messages set
 * scrollSpeed.
 */
using UnityEngine;

public class ScrollingTexture : MonoBehaviour
{
	public float scrollSpeed;
	public bool directionChange = false;
	public int elementIndex = 0;

	void Awake()
	{
		if (directionChange)
		{
			Messenger.Instance.Subscribe(this.OnMessageRecieved);
		}
	}
	
	void Update()
	{
		if (!directionChange)
		{
			// The offset keeps growing with time: at 10 s it is -5.
			float offset = Time.time * 0.5f;
			renderer.materials[elementIndex].mainTextureOffset = new Vector2(0, -offset);
		}
		else
		{
			float offset = Time.time * scrollSpeed;
			renderer.materials[elementIndex].mainTextureOffset = new Vector2(0, -offset);
		}
	}
	
	public void OnMessageRecieved(MessagePacket Packet)
	{
		if (Packet.Type == MessengerEventType.Belt_On)
		{
			scrollSpeed = (float)Packet.Content;
		}
		if (Packet.Type == MessengerEventType.Belt_Off)
		{
			scrollSpeed = 0;
		}
	}
}
