/// <summary>
/// Holds one global debug flag, false until something sets it.
/// </summary>
public static class Utils
{
	public static bool debug;
}
