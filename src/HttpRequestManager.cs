/*
 * Fetches a URL with WWW on a coroutine, decodes the body as Base64-encoded UTF-8 JSON into T, and
 * passes the result to the callback; on failure it can supply a default T and retry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpRequestManager : MonoBehaviour {

    private static HttpRequestManager m_Instance;
    public static HttpRequestManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
            }

            return m_Instance;
        }
    }


    public void Request<T>(string URL, System.Action<T> FinishCallBack = null ,bool FailedDefaultInit = true , bool FailedRequest = true)
    {
        StartCoroutine(RequestCoroutine(URL, FinishCallBack, FailedDefaultInit,FailedRequest));
    }


    /// <summary>
    /// 请求服务器信息
    /// </summary>
    /// <param name="url"></param>
    private IEnumerator RequestCoroutine<T>(string url , System.Action<T> finishCallBack , bool FailedDefaultInit , bool FailedRequest)
    {
        float timer = 0;
        string error = string.Empty;

        WWW request = new WWW(url);

        // Polls once per frame until the request finishes, reports an error, or more than 10
        // seconds of scaled game time pass.
        while (true)
        {
            error = request.error;
            timer += Time.deltaTime;

            if (request.isDone || !string.IsNullOrEmpty(error))
            {
                break;
            }

            if (timer > 10f)
            {
                error = "OverTime!";
                break;
            }

            yield return 0;
        }

        if (request.isDone && string.IsNullOrEmpty(error))
        {
            byte[] bytes = System.Convert.FromBase64String(request.text);
            string json = System.Text.Encoding.UTF8.GetString(bytes);
            Debug.Log(string.Format("Receive:{0}", json));

            T data = JsonUtility.FromJson<T>(json);

            if (finishCallBack != null)
            {
                finishCallBack(data);
            }
        }
        else
        {
            Debug.LogError("Request Server Failled : " + error);
            if (FailedDefaultInit)
            {
                System.Type type = typeof(T);

                // The fallback value needs a public parameterless constructor for
                // Assembly.CreateInstance.
                T data = (T)type.Assembly.CreateInstance(type.FullName);
                if (finishCallBack != null)
                {
                    finishCallBack(data);
                }
            }
            if (FailedRequest)
            {
                yield return new WaitForSeconds(1f);
                // Each retry passes FailedDefaultInit as false, so the callback gets the default
                // value at most once per chain; retries continue every second while FailedRequest
                // is true and the request keeps failing.
                Request(url, finishCallBack, false, FailedRequest);
            }
        }
    }
}
