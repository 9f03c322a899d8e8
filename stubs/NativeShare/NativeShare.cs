// Stand-in for the NativeShare plug-in: no share sheet here, so it prints what is shared.
using UnityEngine;

public static class NativeShare
{
	public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText) =>
		Host.Print("NativeShare.Share: " + body);
}
