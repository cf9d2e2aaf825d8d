/*
 * Adds each frame's scaled delta time to m_timer for derived character behaviours.
 */
using UnityEngine;

public class ChacaterBase : MonoBehaviour {

    public ChacaterName m_ChacaterName;

    protected float m_timer;


    protected virtual void Update()
    {
        m_timer += Time.deltaTime;

    }
}
