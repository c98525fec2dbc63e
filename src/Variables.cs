/// <summary>
/// Game-wide flags.
/// </summary>
public static class Variables
{
	public static bool canPlayerMove;
	public static bool isFreeMode;
	public static bool isGamePaused;
	/// <summary>
	/// While set, HudMenuListener adds 1000 to the score each second.
	/// </summary>
	public static bool shouldUpdateScore;
}
