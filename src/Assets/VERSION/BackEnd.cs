/// <summary>
/// 配信先ストア
/// </summary>
public static class BackEnd
{
	public enum PLATFORM
	{
		NONE,			// ストア外
		APP_STORE,		// iOS
		GOOGLE_PLAY,	// Android
	}
}
