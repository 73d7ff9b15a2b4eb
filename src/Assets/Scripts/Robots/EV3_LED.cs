using UnityEngine;
using System.Collections;

/// <summary>
/// Example binder talking class
/// how to obtain binder values
/// in this scenario the ev3 LED
/// </summary>
public class EV3_LED : MonoBehaviour
{
    private int index = 1;
	public MeshRenderer ledRenderer;
	
	private int colorType = 1;
	
	Color orange = new Color (1.0f, 0.501f, 0.0f, 1.0f);
	//we need a binder Data variable to talk to binder
	internal BinderData.Variable value;
	//assign which var to use
	private int varNum;
	
	//did we run the emulator?
	private bool startedRunning;
	
	//show lights effects
	private bool isPulsing;
	private bool isFlashing;
	/// <summary>
	/// awake
	/// set up the var as state
	/// set the default variable value
	/// </summary>
	void Awake ()
	{
		//select the synch var
		colorType = 1;
		// Awake writes index 1 of the SYNCH variable before the emulator state is checked, so the
		// LED starts green.
		value = new BinderData.Variable ((TBinderVariableKey)VByte.LED.SYNCH, varNum);
		
		//set up the default var
		value[index].Value = 1; //green
	}
	
    /// <summary>
    /// update
    /// manage state change when clicking run
	/// change color of the device in the scene
    /// </summary>
	void Update ()
	{
		//we must do this every frame of course
        value = new BinderData.Variable((TBinderVariableKey)VByte.LED.SYNCH, 0);
		
		
		//before emulator is running we set as default at run var value[1]
		//activate GREEN
		if (startedRunning && BinderData.EmulatorState == TEmulatorState.Running) 
		{
			value[index].Value = 1; 
			startedRunning = false;
			
		}
		
		if (startedRunning && BinderData.EmulatorState == TEmulatorState.Paused)
		{
			value[index].Value = 1;
			startedRunning = false;
		
		
		}
		//initial state
		if (startedRunning == false && BinderData.EmulatorState == TEmulatorState.Stopped)
		{
			value[index].Value = 7;
			startedRunning = true;
		}
		colorType = value[index].Value;
		
		
		// 0-3 are solid colours, 4-6 flash and 7-9 pulse; any other value leaves the last colour.
		switch (colorType)
		{
            case 0:
                 ledRenderer.materials[0].color = Color.grey;
                   
                 break;
			case 1:
                 ledRenderer.materials[0].color = Color.green;
                   
                 break;
			case 2:
                 ledRenderer.materials[0].color = Color.red;
                   
                 break;
			case 3:
                 ledRenderer.materials[0].color = orange;
                   
                 break;
            case 4:

                
                
                // The flag keeps one flash coroutine at a time; when the cycle ends it clears, and
                // the next frame starts another while the value holds.
                if (isFlashing == false)
                {
                    StartCoroutine(FlashColor(Color.green));

                }
                isFlashing = true;
				break;





            case 5:



                if (isFlashing == false)
                {
                    StartCoroutine(FlashColor(Color.red));

                }
                isFlashing = true;
                break;
            case 6:


                if (isFlashing == false)
                {
                    StartCoroutine(FlashColor(orange));

                }
                isFlashing = true;

                break;

            case 7:



                // A started effect is not stopped when the value changes; it runs its cycle to the
                // end and sets the colour as it goes.
                if (isPulsing == false)
                {
                    StartCoroutine(PulseColor(Color.green));

                }
                isPulsing = true;
                break;
            case 8:




                if (isPulsing == false)
                {
                    StartCoroutine(PulseColor(Color.red));

                }
                isPulsing = true;

                break;
            case 9:

                if (isPulsing == false)
                {
                    StartCoroutine(PulseColor(orange));

                }
                isPulsing = true;

                break;
			default:break;
		
		
		}
	}
    
	
    /// <summary>
    /// One cycle lasts 0.6 s: 0.3 s on, then 0.3 s grey.
    /// </summary>
    private IEnumerator FlashColor(Color color)
    {
        ledRenderer.materials[0].color = color;
		yield return new WaitForSeconds(0.3f);
        ledRenderer.materials[0].color = Color.grey;
        yield return new WaitForSeconds(0.3f);
        //we are done with this color effect
        isFlashing = false;
	
	}
    
    /// <summary>
    /// One cycle lasts 0.75 s: two 0.1 s blinks 0.05 s apart, then 0.5 s grey.
    /// </summary>
    private IEnumerator PulseColor(Color color)
    {
        ledRenderer.materials[0].color = color;
		yield return new WaitForSeconds(0.1f);
        ledRenderer.materials[0].color = Color.grey;
        yield return new WaitForSeconds(0.05f);
		ledRenderer.materials[0].color = color;
		yield return new WaitForSeconds(0.1f);
        ledRenderer.materials[0].color = Color.grey;
		yield return new WaitForSeconds(0.5f);
        //we are done with this color effect
        isPulsing = false;
	
	}
}
