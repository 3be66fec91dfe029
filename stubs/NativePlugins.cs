// Plain stand-ins for the native plug-ins: the share sheet (SFShare), the iOS keychain (KeyChainBinding)
// and the native dialog's result (MNDialogResult). What they would do is printed as one line.
using System;

public static class SFShare {
	public static void ShowNativeShare (string imagePath, string text, string url) =>
		Console.WriteLine ("share: " + text + " " + url + " (" + imagePath + ")");
}

public static class KeyChainBinding {
	public static void SetKeyChainData (string key, string value) => Console.WriteLine ("keychain: " + key + " = " + value);
}

public enum MNDialogResult {
	YES,
	NO
}
