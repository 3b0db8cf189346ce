/// <summary>
/// Скрипт с актуальными версиями Android и iOS бандлей
/// При каждом выпуске новых билдов с бандлями надо менять строку для соответствующей платформы
/// </summary>
public static class CurrentBundleVersionAndroid {
	/// <summary>
	/// Android and iOS keep separate build numbers, so versionCode differs here while the version
	/// string matches.
	/// </summary>
	public static readonly string version = "2.3.5";
	public static readonly int versionCode = 134;
}

public static class CurrentBundleVersionIOS {
	public static readonly string version = "2.3.5";
	public static readonly int versionCode = 135;
}
