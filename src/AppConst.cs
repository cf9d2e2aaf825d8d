using UnityEngine;
using DG.Tweening;

public class AppConst : MonoBehaviour
{
    public static string LikeUrl
    {
        get
        {
            string url = "https://store.example/app/10000";
            return url;
        }
    }

    public static string MoreGameUrl
    {
        get
        {
            string url = "https://store.example/developer/10000";
            return url;
        }
    }

    public static void OpenLike()
    {
        Application.OpenURL(LikeUrl);
    }

    public static void OpenMoreGame()
    {
        Application.OpenURL(MoreGameUrl);
    }
}
