/// <summary>
/// Level settings and counters shared by the scripts. The food tables are indexed [episode - 1,
/// level - 1]; the players' Start fills the first three for each level.
/// </summary>
public static class Constants
{
	// The prey path that a rat takes.
	public static int currentPos;
	public static int levelType;
	// 0 is Defeat mode.
	public static int episode1Mode;
	public static int episode2Mode;
	public static int escapeCount;
	public static int ratKilled;
	public static int specialRatKilled;
	public static bool joystickAlive;
	public static bool isWhip;
	public static float walkSpeed = 10;
	public static int[,] totalFoodPerLevel;
	public static int[,] specialFoodPerLevel;
	public static int[,] feedCounter;
	// Counted down in free mode and filled by nothing else, so it starts with specialFoodPerLevel's values.
	public static int[,] specialFoodPerLevelFreeMode = new int[2, 9] {{1, 2, 3, 2, 3, 3, 4, 3, 4}, {4, 3, 3, 5, 4, 5, 6, 5, 6}};
}
