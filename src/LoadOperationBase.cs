/*
 * Makes load operations usable with yield return: MoveNext keeps the coroutine waiting while
 * IsDone is false, and Current exposes the progress value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public abstract class LoadOperationBase : IEnumerator
{
    /// <summary>
    /// 返回是否加载完毕
    /// </summary>
    /// <returns></returns>
    public abstract bool IsDone();

    /// <summary>
    /// 获取当前进度
    /// </summary>
    public abstract float GetPrograss();

    public object Current
    {
        get { return GetPrograss(); }
    }

    public virtual bool MoveNext()
    {
        return !IsDone();
    }

    public virtual void Reset()
    {
    }
}
