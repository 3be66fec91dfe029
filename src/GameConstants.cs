/// <summary>
/// Holds two static store-page link strings, one for each app store.
/// </summary>
public class GameConstants {
	public static string iTunesLink = "https://itunes.apple.com/us/app/logos-guru/id1167526757";
	public static string gPlayLink = "https://play.google.com/store/apps/details?id=com.wellevex.logosguru";
}
