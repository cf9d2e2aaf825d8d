/*
 * Scrolls a distortion shader on this Image's material while the object is enabled. OnEnable
 * resets both scroll values to 0, sets the power, and loops linear tweens to m_XOffset and
 * m_YOffset over m_Time seconds, restarting from 0 on each loop. OnDisable kills those tweens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HotAir : MonoBehaviour
{
    [Range(-1, 1)]public float m_XOffset;
    [Range(-1, 1)]public float m_YOffset;
    [Range(0, float.MaxValue)]public float m_Time;
    [Range(-1, 1)]public float m_Power;

    private Material m_Material;

    private void Awake()
    {
        m_Material = GetComponent<Image>().material;
    }

    private void OnEnable()
    {
        m_Material.SetFloat("_DistortionScrollY",0);
        m_Material.SetFloat("_DistortionScrollX",0);
        m_Material.SetFloat("_DistortionPower",m_Power);
        m_Material.DOFloat(m_YOffset, "_DistortionScrollY", m_Time).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);        
        m_Material.DOFloat(m_XOffset, "_DistortionScrollX", m_Time).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
    }

    private void OnDisable()
    {
         m_Material.DOKill();
    }
}
