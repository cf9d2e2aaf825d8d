/*
 * Runs coroutines on one component attached to the GameManager's object. Started coroutines are
 * kept under a name so a later call can stop or replace them, and one-shot delays can be counted
 * in frames or in seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 协程管理器
/// </summary>
public class CoroutineManager : MonoBehaviour
{

    private static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 存储目前存在的协程（名，协程类）
    /// </summary>
    private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();


    /// <summary>
    /// 添加一个新的协程
    /// </summary>
    /// <param name="name">名</param>
    /// <param name="action">协程</param>
    public void AddCoroutine(string name, IEnumerator action)
    {
        // Stopping any coroutine already stored under this name keeps at most one per name and
        // lets Add succeed.
        RemoveCoroutine(name);

        Coroutine coroutine = StartCoroutine(action);

        m_Coroutines.Add(name, coroutine);
    }

    /// <summary>
    /// 移除一个协程
    /// </summary>
    /// <param name="name"></param>
    public void RemoveCoroutine(string name)
    {
        Coroutine coroutine;
        if (m_Coroutines.TryGetValue(name, out coroutine))
        {
            StopCoroutine(coroutine);
            m_Coroutines.Remove(name);
        }
    }

    /// <summary>
    /// Delayed actions are not stored by name, so RemoveCoroutine cannot cancel them; an int
    /// argument selects frames and a float selects seconds.
    /// </summary>
    public void DelayStart(int Frame ,System.Action Action)
    {
        StartCoroutine(Delay(Frame,Action));
    }

    public void DelayStart(float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    private IEnumerator Delay(int Frame ,System.Action Action)
    {
        // With Frame 0 the action runs inside StartCoroutine, before DelayStart returns; with
        // Frame 3 it runs after three yielded frames.
        for (int i = 0; i < Frame; i++)
            yield return null;
        Action();
    }

    private IEnumerator Delay(float Time, System.Action Action)
    {
        yield return new WaitForSeconds(Time);
        Action();
    }

}
