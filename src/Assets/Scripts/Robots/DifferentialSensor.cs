/*
 * Turns a subclass's absolute reading into whole-unit position deltas and a filtered rate for the
 * binder handler. OnEnable seeds the last reading, and each RunSensor call adds the change since
 * then to a fractional accumulator, reports the whole hardware units and keeps the rest.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public abstract class DifferentialSensor : RobotSensor {
	private float new_enc;
	private float accum;
    public float scale = 1;
    public bool enableWheelPolarityFix = false;

    private Filter filter = new Filters.TimedFIR(0.05);

    private readonly bool isAngular;

    protected DifferentialSensor(bool isAngular) {
        this.isAngular = isAngular;
    }

    protected override void Init(int channelIndex) {
        base.Init(channelIndex);
        ((BinderData.DifferentialSensor)Handler).Position.Value = 0;
    }

    protected void OnEnable() {
        new_enc = GetAbsoluteMeasurement();
        accum = 0;
    }

    protected override void RunSensor()
    {
        if (enableWheelPolarityFix && PlatformInfo.current.id == TPlatformType.SIM_VEX_IQ)
        {
            scale = -1;

        }
        float old_enc = new_enc;
		
        
        new_enc = GetAbsoluteMeasurement();
        
        
		// For angular sensors DeltaAngle takes the shortest signed turn, so a reading moving from
		// 350 to 10 gives +20, not -340.
		float delta = isAngular ? Mathf.DeltaAngle(old_enc, new_enc) : new_enc - old_enc;
        

        accum += delta;


        int hwdelta = Mathf.RoundToInt(accum * scale * hardwareScale);
		
		
        if (Mathf.Abs(hwdelta) >= 1)
        {
            ((BinderData.DifferentialSensor)Handler).Position.ReportDelta(hwdelta);
            // Subtracting only what was reported keeps the sub-unit remainder: with scale 1,
            // hardwareScale 2 and accum 0.8, hwdelta is 2 and accum becomes -0.2.
            accum -= hwdelta / (scale * hardwareScale);
        }

        filter.push(hwdelta);
        ((BinderData.DifferentialSensor)Handler).Rate.Value = Mathf.RoundToInt((float)filter.get());
    }

    protected abstract float hardwareScale { get; }
	
	protected abstract float GetAbsoluteMeasurement();
}
