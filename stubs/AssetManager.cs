// Stand-in for the downloadable asset bundles: every asset counts as built in.
using UnityEngine;

public class AssetManager : SingletonDontDestoryUnity<AssetManager>
{
    public bool IsCanLoadAsset(string name)
    {
        return true;
    }

    public void LoadAsset(string name)
    {
    }
}
