// Stands in for ROBOTC's binder: the channels a ROBOTC program and the simulation share, kept in memory.
using System.Collections.Generic;
using BinderMessages;

public static class BinderData
{
	// Every cell by "<kind> <channel> <name>", so that every view of one channel reads and writes the same values.
	internal static readonly SortedDictionary<string, int> cells = new SortedDictionary<string, int>();
	internal static TEmulatorState emulatorState;
	internal static bool resetPending;

	public static TEmulatorState EmulatorState
	{
		get { return emulatorState; }
	}

	public static TSimulationState SimulationState { get; set; }

	public static TPlatformType PlatformType { get; set; }

	public static void RequestEmulatorState(TEmulatorState state)
	{
		if (emulatorState != TEmulatorState.Disconnected)
			emulatorState = state;
	}

	public static bool CheckForSimulationReset()
	{
		bool reset = resetPending;
		resetPending = false;
		return reset;
	}

	public class Cell
	{
		private readonly string key;
		private readonly bool mustBeSet;

		internal Cell(string key, bool mustBeSet)
		{
			this.key = key;
			this.mustBeSet = mustBeSet;
		}

		public int Value
		{
			get
			{
				int value;
				if (!cells.TryGetValue(key, out value) && mustBeSet)
					throw new BinderException(BinderError.UnboundDevice, key + " was not set by the program");
				return value;
			}
			set { cells[key] = value; }
		}

		public void ReportDelta(int delta)
		{
			Value += delta;
		}
	}

	public abstract class Channel
	{
		private readonly string prefix;

		internal Channel(string kind, int channelIndex)
		{
			prefix = kind + " " + channelIndex.ToString("D2") + " ";
			ChannelIndex = channelIndex;
		}

		public int ChannelIndex { get; private set; }

		internal Cell Cell(string name)
		{
			return new Cell(prefix + name, false);
		}

		internal Cell BoundCell(string name)
		{
			return new Cell(prefix + name, true);
		}
	}

	public class Motor : Channel
	{
		public Motor(int channelIndex) : base("motor", channelIndex)
		{
		}

		// power -127..127; in eFollow the master's speed ratio in percent
		public int Command
		{
			get { return Cell("Command").Value; }
			set { Cell("Command").Value = value; }
		}

		// encoder counts (eRunToPosition), counts/s (eRunAtSpeed) or the master's motor channel (eFollow)
		public int SetPoint
		{
			get { return Cell("SetPoint").Value; }
			set { Cell("SetPoint").Value = value; }
		}

		public TBinderMotorMode Mode
		{
			get { return (TBinderMotorMode)Cell("Mode").Value; }
			set { Cell("Mode").Value = (int)value; }
		}

		public TMotorBrakeModes Brake
		{
			get { return (TMotorBrakeModes)Cell("Brake").Value; }
			set { Cell("Brake").Value = (int)value; }
		}

		// sensor channel of this motor's encoder, -1 for none
		public int EncoderChannel
		{
			get { return Cell("EncoderChannel").Value; }
			set { Cell("EncoderChannel").Value = value; }
		}

		public Encoder Encoder
		{
			get { return EncoderChannel < 0 ? null : new Encoder(EncoderChannel); }
		}
	}

	public abstract class Sensor : Channel
	{
		internal Sensor(int channelIndex) : base("sensor", channelIndex)
		{
		}
	}

	public abstract class DifferentialSensor : Sensor
	{
		internal DifferentialSensor(int channelIndex) : base(channelIndex)
		{
		}

		public Cell Position { get { return Cell("Position"); } }
		// counts per second
		public Cell Rate { get { return Cell("Rate"); } }
		// the rate, as the motors' speed control reads it
		public Cell Velocity { get { return Rate; } }
	}

	public class Encoder : DifferentialSensor
	{
		public Encoder(int channelIndex) : base(channelIndex)
		{
		}
	}

	public class Gyro : DifferentialSensor
	{
		public Gyro(int channelIndex) : base(channelIndex)
		{
		}
	}

	public class ColorSensor : Sensor
	{
		public ColorSensor(int channelIndex) : base(channelIndex)
		{
		}

		public Cell ActiveValue { get { return Cell("Active"); } }
		public Cell AmbientValue { get { return Cell("Ambient"); } }
		public Cell RedValue { get { return Cell("Red"); } }
		public Cell GreenValue { get { return Cell("Green"); } }
		public Cell BlueValue { get { return Cell("Blue"); } }
	}

	public class AnalogSensor : Sensor
	{
		public AnalogSensor(int channelIndex) : base(channelIndex)
		{
		}

		public int Value
		{
			get { return Cell("Value").Value; }
			set { Cell("Value").Value = value; }
		}
	}

	public class IRSeeker : Sensor
	{
		public IRSeeker(int channelIndex) : base(channelIndex)
		{
		}

		// 0: no beacon seen, 1..9: the sector it is in, left to right
		public Cell Direction { get { return Cell("Direction"); } }
		public Cell Strength1 { get { return Cell("Strength1"); } }
		public Cell Strength2 { get { return Cell("Strength2"); } }
		public Cell Strength3 { get { return Cell("Strength3"); } }
		public Cell Strength4 { get { return Cell("Strength4"); } }
		public Cell Strength5 { get { return Cell("Strength5"); } }
	}

	// Set by the program only; read before that, it raises UnboundDevice.
	public class LED : Sensor
	{
		public LED(int channelIndex) : base(channelIndex)
		{
		}

		public Cell Red { get { return BoundCell("LED Red"); } }
		public Cell Green { get { return BoundCell("LED Green"); } }
		public Cell Blue { get { return BoundCell("LED Blue"); } }
	}

	public class Variable : Channel
	{
		public Variable(TBinderVariableKey key, int number) : base("variable " + (int)key, number)
		{
		}

		public Cell this[int index]
		{
			get { return Cell(index.ToString()); }
		}
	}
}
