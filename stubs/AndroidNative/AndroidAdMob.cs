// Stand-in for the Android ad plugin (AdMob through Android Native): an ad service, not rebuilt.
// Banners get ids and count their refreshes, logged for the host to print; nothing is shown and nothing is fetched.
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { BANNER }

/// <summary>The plugin's one shared instance of T.</summary>
public class Singletone<T> where T : class, new()
{
	static T s_Instance;
	public static T instance { get { if (s_Instance == null) s_Instance = new T(); return s_Instance; } }
}

public class GoogleMobileAdBanner
{
	public int id { get; private set; }
	public int Refresh_Count { get; private set; }

	public GoogleMobileAdBanner(int id) { this.id = id; }
	public void Refresh()
	{
		Refresh_Count++;
		Debug.Log("Ad banner " + id + " refreshed (" + Refresh_Count + ")");
	}
}

public class AndroidAdMobController
{
	readonly Dictionary<int, GoogleMobileAdBanner> m_Banners = new Dictionary<int, GoogleMobileAdBanner>();
	int m_iNext_Id;

	public bool IsInited { get; private set; }
	/// <summary>The banners that exist now.</summary>
	public ICollection<GoogleMobileAdBanner> Banners { get { return m_Banners.Values; } }

	public void Init(string ad_unit_id) { IsInited = true; }

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner(++m_iNext_Id);
		m_Banners[banner.id] = banner;
		Debug.Log("Ad banner " + banner.id + " created");
		return banner;
	}

	public void DestroyBanner(int id)
	{
		m_Banners.Remove(id);
		Debug.Log("Ad banner " + id + " destroyed");
	}
}

/// <summary>The plugin's event object, handed to DataEventHandlerFunction callbacks.</summary>
public class CEvent { }
