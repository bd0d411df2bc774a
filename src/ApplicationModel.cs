/*
 * Static game-mode and color constants, plus mode fields any code can read or set without an
 * instance.
 */
using UnityEngine;

public class ApplicationModel {

	public const int DEFAULT = 0;
	public const int SINGLE = 1;
	public const int MULTI = 2;
	public const int MULTI_ONLINE = 3;
    public static int MODE_1;

	public const int RED = 1;
	public const int GREEN = 2;
	/// <summary>
	/// Starts as DEFAULT (0) until some code assigns another mode.
	/// </summary>
	public static int MODE = DEFAULT;
}
