/// <summary>
/// Settings copied here by the loading scene's Awake, so the scripts of later scenes can read them
/// after that object is gone.
/// </summary>
public static class CommonStaticData
{
	/// <summary>
	/// 1 for a Korean system language, 0 otherwise; see LanguageType.
	/// </summary>
	public static int LANGUAGE_TYPE = 0;

	public static StoreType STORE_TYPE;

	public static PayedType PAYED_APP = PayedType.Free;

	public static bool SHOW_REVIEW_DIALOG = true;

	/// <summary>
	/// Back-key presses since the scene loaded: the first shows a toast, the second quits.
	/// </summary>
	public static int EXIT_CODE = 0;
}

/// <summary>
/// Values of CommonStaticData.LANGUAGE_TYPE, kept as ints because they are compared with it and
/// used as array indices.
/// </summary>
public static class LanguageType
{
	public const int English = 0;
	public const int Korean = 1;
}

/// <summary>
/// The store the build is for. The Google store goes by three names in the scripts; they are one
/// value.
/// </summary>
public enum StoreType
{
	PlayStore,
	GooglePlay = PlayStore,
	Google = PlayStore,
	TStore,
	Apple,
	Appia,
	SlideMe
}

/// <summary>
/// The edition: Free and No both name the unpaid app.
/// </summary>
public enum PayedType
{
	Free,
	No = Free,
	PayedApp
}
