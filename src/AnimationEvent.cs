/*
 * Handlers that wrap up Window_Anim: Anim1, Anim3 and Anim4 start a chat paragraph and close the
 * window, Anim2 closes it and calls GameManager.GoTo(3), and Anim5 defers everything until its
 * chat ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AnimationEvent : MonoBehaviour
{
    public void Anim1()
    {
        Window_Chat.ChargeStartChat("4", true);
        WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
    }

    public void Anim2()
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
        GameManager.Instance.GoTo(3, true);
    }

    public void Anim3()
    {
        Window_Chat.ChargeStartChat("10", true);
        WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
    }

    public void Anim4()
    {
        Window_Chat.ChargeStartChat("14", true);
        WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
    }

    public void Anim5()
    {
        // Paragraph "18" runs with false, and the window stays open until the finish callback
        // fires; the close and BackToStart happen while the screen is black, and HideBlack runs
        // after them.
        Window_Chat.ChargeStartChat("18",false);
        Window_Chat.SetFinishCallBack(() =>
        {
            UIRoot.Instance.ShowBlack(false, () =>
            {
                WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
                GameManager.Instance.BackToStart();
                UIRoot.Instance.HideBlack(false);

            });
        });
    }
}
