/*
 * Shows an animation prefab, loaded by name from the prefabs bundle, as a child of this window
 * while Window_Common is closed; Close destroys those children and reopens Window_Common.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Anim : WindowBase
{
    public void OpenAnim(string AnimName)
    {
        GameObject animObj = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, AnimName);
        Transform anim = GameObject.Instantiate(animObj).transform;
        anim.SetParent(GetComponent<RectTransform>());
        anim.localScale = Vector3.one;
        WindowManager.Instance.CloseWindow(WindowName.Window_Common);
    }

    public override void Close()
    {
        // Destroy takes effect at frame end, so child indices stay valid through this loop.
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
        base.Close();
    }
}
