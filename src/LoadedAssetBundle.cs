/*
 * Holds a loaded AssetBundle, whose reference can only be set through the constructor.
 */
using UnityEngine;

public class LoadedAssetBundle
{
    public AssetBundle m_AssetBundle { get; private set; }

    public LoadedAssetBundle(AssetBundle AssetBundle)
    {
        m_AssetBundle = AssetBundle;
    }
}
