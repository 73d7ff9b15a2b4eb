// Stands in for ROBOTC itself, the other side of the binder: what its IDE and program do, for the host and the tests.
using System.Collections.Generic;

public static class Robotc
{
	public static void Connect()
	{
		if (BinderData.emulatorState == TEmulatorState.Disconnected)
			BinderData.emulatorState = TEmulatorState.Stopped;
	}

	public static void Run()
	{
		BinderData.RequestEmulatorState(TEmulatorState.Running);
	}

	public static void Pause()
	{
		BinderData.RequestEmulatorState(TEmulatorState.Paused);
	}

	public static void Stop()
	{
		BinderData.RequestEmulatorState(TEmulatorState.Stopped);
	}

	// A download connects, leaves the new program stopped and asks the simulation to reset.
	public static void Download()
	{
		BinderData.emulatorState = TEmulatorState.Stopped;
		BinderData.resetPending = true;
	}

	public static void SetMotor(int channel, int command)
	{
		new BinderData.Motor(channel).Command = command;
	}

	public static void SetLED(int channel, int red, int green, int blue)
	{
		BinderData.LED led = new BinderData.LED(channel);
		led.Red.Value = red;
		led.Green.Value = green;
		led.Blue.Value = blue;
	}

	// "sensor <channel> <cell> <value>", one line a sensor cell that has been written
	public static List<string> Sensors()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, int> cell in BinderData.cells)
		{
			if (cell.Key.StartsWith("sensor "))
				lines.Add(cell.Key + " " + cell.Value);
		}
		return lines;
	}

	public static void Reset()
	{
		BinderData.cells.Clear();
		BinderData.emulatorState = TEmulatorState.Disconnected;
		BinderData.resetPending = false;
		BinderData.SimulationState = TSimulationState.Stopped;
		BinderData.PlatformType = TPlatformType.URAI_UNKNOWN;
	}
}
