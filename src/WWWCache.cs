using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Disk cache for downloaded pictures, one file per URL under persistentDataPath/cache.
/// </summary>
public class WWWCache
{
	private string CacheFolder
	{
		get { return Path.Combine(Application.persistentDataPath, "cache"); }
	}

	private string CachePath(string url)
	{
		using (MD5 md5 = MD5.Create())
		{
			StringBuilder name = new StringBuilder();
			foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(url)))
				name.Append(b.ToString("x2"));
			return Path.Combine(CacheFolder, name.ToString());
		}
	}

	/// <summary>
	/// The cached file's path, or an empty string when the URL has not been cached yet.
	/// </summary>
	public string CacheUrl(string url)
	{
		if (string.IsNullOrEmpty(url))
			return string.Empty;

		string path = CachePath(url);
		return File.Exists(path) ? path : string.Empty;
	}

	public void WriteCache(WWW www)
	{
		if (www.error != null || www.bytes.Length == 0)
			return;

		Directory.CreateDirectory(CacheFolder);
		File.WriteAllBytes(CachePath(www.url), www.bytes);
	}
}
