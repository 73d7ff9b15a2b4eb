/*
 * Completes a named challenge when a robot enters this trigger while the belt runs in reverse and
 * the robot's LED reads "blueGreen". Belt state comes from messenger packets, and the color comes
 * from the scene's LEDCurrentColor.
 */
using UnityEngine;

public class BeltwayPlayground : RobotCollisionBehaviour
{
	public string slug;
	LEDCurrentColor currentColor;
	bool badgedOne;
    bool beltOn;
    float tempSpeed;

	void Awake ()
	{
        Messenger.Instance.Subscribe(OnMessageRecieved);
        currentColor = (LEDCurrentColor) FindObjectOfType(typeof(LEDCurrentColor));
    }
		
	// Update is called once per frame
	void Update ()
	{
		// The challenge is reported on the next frame, and destroying the object then stops it
		// from being reported again.
		if(badgedOne)
		{
			ChallengeManager challengeManager = (ChallengeManager) FindObjectOfType(typeof(ChallengeManager));
			challengeManager.CompletedChallenge(slug);

			Destroy(this.gameObject);
		}
	}

    void OnTriggerEnter(Collider c)
    {
        // Only do this when the belt is running in reverse
        if (CollisionEnterIsRobot(c) && beltOn && tempSpeed < 0)
        {
            // Each qualifying entry overwrites the flag, so only the LED color at the moment of
            // entry counts.
            badgedOne = currentColor.SendColor() == "blueGreen" ? true : false;
        }
    }

    public void OnMessageRecieved(MessagePacket Packet)
    {
        if (Packet.Type == MessengerEventType.Belt_On)
        {
            // The packet content is unboxed as a float, and its sign gives the belt direction.
            tempSpeed = ((float)Packet.Content);
            beltOn = true;
        }

        if (Packet.Type == MessengerEventType.Belt_Off)
        {

            beltOn = false;

        }
    }
}
