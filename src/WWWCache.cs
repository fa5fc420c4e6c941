using UnityEngine;

public class WWWCache
{
	public string CacheUrl(string url)
	{
		return string.Empty;
	}

	public void WriteCache(WWW www)
	{
	}
}
