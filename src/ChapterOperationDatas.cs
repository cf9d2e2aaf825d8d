/*
 * Serializable container holding one array of OperationBase references.
 */
using UnityEngine;

[System.Serializable]
public class ChapterOperationDatas
{
    public OperationBase[] m_ChapterOperationDatas;
}
