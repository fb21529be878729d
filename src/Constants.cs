/// <summary>
/// Per-level tables, indexed by level - 1. WindowVictory compares the time used (LEVEL_TIMES
/// minus the time left) with the medal times.
/// </summary>
public static class Constants
{
	public static readonly float[] LEVEL_TIMES = {120,120,120,120,120,150,150,150,150,150,180,180,180,180,180,210,210,210,210,210};
	public static readonly float[] LEVEL_GOLD_TIMES = {60,60,60,60,60,75,75,75,75,75,90,90,90,90,90,105,105,105,105,105};
	public static readonly float[] LEVEL_SILVER_TIMES = {90,90,90,90,90,110,110,110,110,110,135,135,135,135,135,155,155,155,155,155};
	public static readonly int[] LEVEL_CHECKPOINTS_GOLD = {3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3,3};
	public static readonly int[] LEVEL_CHECKPOINTS_SILVER = {2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2,2};
	public static readonly float[] CAMERA_DISTANCE_PER_LEVEL = {10,10,10,10,10,10,10,10,10,10,10,10,10,10,10,12,12,12,12,12};
	public static readonly float[] CAMERA_HEIGHT_PER_LEVEL = {5,5,5,5,5,5,5,5,5,5,5,5,5,5,5,6,6,6,6,6};
}
