/*
 * Wraps an AssetBundleRequest as a yieldable load operation. GetAsset casts the loaded asset with
 * as, giving null when the type does not match, and the optional LoadFinishCallBack receives the
 * asset whenever IsDone sees that the request has finished.
 */
using UnityEngine;

public abstract class LoadAssetOperationBase : LoadOperationBase
{
    public abstract T GetAsset<T>() where T : UnityEngine.Object;
}

public partial class LoadAssetOperation : LoadAssetOperationBase
{
    protected AssetBundleRequest m_Request;
    protected LoadFinishCallBack m_CallBack;
    public LoadAssetOperation(AssetBundleRequest Request)
    {
        m_Request = Request;
    }
    public LoadAssetOperation(AssetBundleRequest Request,LoadFinishCallBack CallBack)
    {
        m_Request = Request;
        m_CallBack = CallBack;
    }
    public override T GetAsset<T>()
    {
        return m_Request.asset as T;
    }
    public override float GetPrograss()
    {
       return m_Request.progress;
    }

    public override bool IsDone()
    {
        if (m_Request.isDone)
        {
            if (m_CallBack!=null)
                m_CallBack( m_Request.asset);
            return true;
        }
        return false;
    }
}
