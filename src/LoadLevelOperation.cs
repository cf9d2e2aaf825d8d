/*
 * Wraps an asynchronous scene load as a LoadOperationBase, so a coroutine can yield on it while it
 * reports the AsyncOperation's progress.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System;

public class LoadLevelOperation : LoadOperationBase
{
    protected AsyncOperation m_Request;
    protected Action m_CallBack;
    public LoadLevelOperation(string LevelName, LoadSceneMode LoadMode,Action CallBack)
    {
        m_Request = SceneManager.LoadSceneAsync(LevelName, LoadMode);
        m_CallBack = CallBack;
    }
    public override float GetPrograss()
    {
        return m_Request.progress;
    }
    /// <summary>
    /// The callback runs on every poll after the load finishes; a yielding coroutine polls it once
    /// more and then stops.
    /// </summary>
    public override bool IsDone()
    {
        if (m_Request.isDone)
        {
            if (m_CallBack != null)
                m_CallBack();
            return true;
        }
        return false;
    }
}
