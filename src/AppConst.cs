/*
 * Exposes two fixed store page addresses as static read-only properties, and opens each one with
 * Application.OpenURL.
 */
using UnityEngine;
using DG.Tweening;

public class AppConst : MonoBehaviour
{
    public static string LikeUrl
    {
        get
        {
            return "https://store.example/app/10000";
        }
    }

    public static string MoreGameUrl
    {
        get
        {
            return "https://store.example/developer/10000";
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
