/*
 * Builds paths per platform. Only the Windows player joins with a backslash and wraps paths in
 * double quotes. Elsewhere segments join with '/' and each space is escaped, so "a b" becomes "a\
 * b".
 */
using UnityEngine;

public static class PathHelper {
	public static string PathCombine(string path1, string path2)
    { 
		if(Application.platform == RuntimePlatform.WindowsPlayer) {
	     return path1 + @"\" + path2;
		} else {
		 return path1 + "/" + path2;
		}
     }

	public static string SanitizePath(string path)
	{
      string newPath = "";
		if(Application.platform == RuntimePlatform.WindowsPlayer) {
			newPath = "\"" + path + "\"";
		} else {
			newPath = System.Text.RegularExpressions.Regex.Replace(path, "\\ ", "\\ ");
		}
		return newPath;
	}
}
