/*
 * Lazily found singleton that relays MessagePacket broadcasts. Each listener added by Subscribe is
 * called synchronously, in the order added, whenever BroadCastMessageX is called, and broadcasting
 * with no listeners does nothing.
 */
using UnityEngine;

public class Messenger : MonoBehaviour {
	
	#region Singleton
	
	// Singleton
	private static Messenger mInstance = null;
	
	// ここにイベントを登録
	private event System.Action<MessagePacket> _Event;
	
	public static Messenger Instance{
		get{
			// The first access looks up the scene object named Messenger and caches its component
			// for later calls.
			if(mInstance != null) return mInstance;
			
			Debug.Log("Creating Messenger Instance...");
			mInstance = GameObject.Find("Messenger").GetComponent<Messenger>();
			return mInstance;
		}
	}
	
	#endregion
	
	void Start() {
	
	}
	
	void Update () {
	
	}
	
	
	public void Subscribe(System.Action<MessagePacket> listener){
		_Event += listener;
	}
	
	public void UnSubscribe(System.Action<MessagePacket>listener){
		_Event -= listener;
	}
	
	/// <summary>
	/// メッセージを登録された全てのリスナーに送る
	/// </summary>
	public void BroadCastMessageX(MessagePacket pack){
		if(_Event != null) _Event(pack);
	}
}
#region パケット構造

/// <summary>
/// A message is an event type plus an untyped payload that the receiver must cast to the expected
/// type, such as the float belt speed.
/// </summary>
public class MessagePacket{
	
	public MessengerEventType Type;
	
	public object Content;
	
	public MessagePacket(){}
	
	public MessagePacket(MessengerEventType type, object content)
	{
		this.Type = type;
		this.Content = content;
	}
}

#endregion
