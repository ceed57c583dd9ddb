using UnityEngine;

// The asset bundles of the game (textures, prefabs, audio). This build ships their content in Resources,
// so a bundle needs no download and an asset is loaded from Resources by its path.
public class Manager_AssetBundle : MonoBehaviour
{
	private static Manager_AssetBundle s_Instance = null;
	public static Manager_AssetBundle instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Manager_AssetBundle)) as Manager_AssetBundle;
				if(s_Instance == null)
					s_Instance = new GameObject("Manager_AssetBundle").AddComponent<Manager_AssetBundle>();
				DontDestroyOnLoad(s_Instance.gameObject);
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	// the bundle's content is in Resources: there is nothing to download or to cache
	public void LoadAssetBundle(string bundleName, int version)
	{
	}

	public Object GetObject(string path, string bundleName, string assetName, System.Type type)
	{
		return Resources.Load(path, type);
	}
}
