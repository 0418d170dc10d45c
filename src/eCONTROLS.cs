/// <summary>
/// How the car is driven on screen.
/// </summary>
public enum eCONTROLS
{
	Steering,
	Button
}
