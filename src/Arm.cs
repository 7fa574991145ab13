/// <summary>
/// The player's arm sways like the lamp it holds.
/// </summary>
public class Arm : Lamp
{
}
