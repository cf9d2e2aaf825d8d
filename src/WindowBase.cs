/*
 * Base window lifecycle driven by the window manager: Init once with a fixed name, then Open and
 * Close any number of times.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour {
    //这个值越大，渲染在越上层
    public Depth m_Depth;
    //每个窗口生成之初便由窗口管理者赋予的窗口名，这个窗口名在窗口销毁之前不会改变
    public WindowName m_WindowName { get; private set; }

    //窗口被管理者第一次初始化的时候，由窗口管理者调用（只被调用一次）
    public virtual void Init(WindowName Name) {
        m_WindowName = Name;
    }
    //窗口被打开的时候，由窗口管理者调用
    public virtual void Open() {
        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive (true);
        }
        // Being last sibling draws this window above the others under the same parent.
        transform.SetAsLastSibling ();
    }
    //窗口被关闭的时候，由窗口管理者调用
    public virtual void Close() {
        if (gameObject.activeInHierarchy) {
            gameObject.SetActive (false);
        }
    }
    //点击窗口关闭按钮
    public void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect (SoundName.button);
        Close ();
    }
}
