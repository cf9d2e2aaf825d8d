/*
 * Plain data holder with two public arrays, m_TipConsumes and m_TipNamesID, and no logic.
 */
using UnityEngine;

public class TipConsume
{
    public int[] m_TipConsumes;

    public string[] m_TipNamesID;

}
