/*
 * Process-wide static store of login, room and score values, shared through direct field access;
 * strings start null and bools false until assigned.
 */
using UnityEngine;

public class LoginInfo{
    public static bool isOff;
	public static string roomId;
    public static string gcId;
    public static string id;
    public static string nickname;
    public static string lev;
    public static string minLev;
    public static string maxLev;
    public static string myPoint;
    public static string unregister;
    public static bool isFacebookLogin;
    public static bool isGoogleLogin;

	/// <summary>
	/// Score values are strings, so arithmetic on them needs parsing first.
	/// </summary>
	public static string rank;
	public static string total;
	public static string win;
	public static string lose;
    public static string JG12total;
    public static string JG12win;
    public static string JG12lose;
}
