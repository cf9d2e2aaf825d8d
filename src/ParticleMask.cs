using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Passes this RectTransform's world-space bounds to the material as _MinX, _MinY, _MaxX and _MaxY.
/// It sends them again whenever the rect's size changes, so the material keeps the current bounds.
/// </summary>
public class ParticleMask : MonoBehaviour
{
    public Material m_Material;

    public void Init()
    {
        //获取角 左下 右下 左上 右上
        Vector3[] Corners = new Vector3[4];
        (transform as RectTransform).GetWorldCorners(Corners);
        // In Unity's corner order, index 0 is bottom-left and index 2 is top-right, giving the
        // minimum and maximum x and y.
        float xmin = Corners[0].x;
        float ymin = Corners[0].y;
        float xmax = Corners[2].x;
        float ymax = Corners[2].y;

        m_Material.SetFloat("_MinX",xmin);
        m_Material.SetFloat("_MinY",ymin);
        m_Material.SetFloat("_MaxX",xmax);
        m_Material.SetFloat("_MaxY",ymax);
    }

    private void OnRectTransformDimensionsChange()
    {

        Init();
    }
}
