/// <summary>
/// Declares a RobotMotor subtype with no members of its own, so it behaves as RobotMotor.
/// </summary>
public class PositionedMotor : RobotMotor {
}
