/*
 * Shows the red, green and blue values received on this channel as the colour of one material on a
 * renderer.
 */
using BinderMessages;
using UnityEngine;

public class RGB_LED : RobotSensor
{
    public Renderer ledRenderer;
	public int materialIndex;
 
	private BinderData.LED handler;

    protected override BinderData.Sensor Handler {
        get { return handler; }
    }
    
    protected override void Init(int channelIndex) {
        handler = new BinderData.LED(channelIndex);
        base.Init(channelIndex);
    }
    
    private void Reset () {
        // Defaults to the renderer on this object when the component is reset.
        ledRenderer = renderer;
    }
    
    protected override void RunSensor(){
        try {
            // Each channel is blended halfway toward light grey, so pure red 255, 0, 0 shows as
            // about 0.875, 0.375, 0.375.
            ledRenderer.materials[materialIndex].color = Color.Lerp(
                                                                    new Color32((byte) handler.Red.Value,
                                                                            (byte) handler.Green.Value,
                                                                            (byte) handler.Blue.Value, 255), 
                                                                    new Color(0.75f, 0.75f, 0.75f), 0.5f);
        }
        catch (BinderException e) {
            // Gracefully handle devices that aren't connected.
            if (e.code != BinderError.UnboundDevice) {
                throw;
            }
        }
    }
}
