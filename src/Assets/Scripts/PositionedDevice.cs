/// <summary>
/// Base for robot devices whose subclasses must supply a float Position that can be both read and
/// set.
/// </summary>
public abstract class PositionedDevice : RobotDevice
{
  public abstract float Position { get; set; }
}
