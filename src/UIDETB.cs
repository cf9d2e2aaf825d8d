/*
 * Reveals or wipes an image by dragging while a required bag item is selected. InitTex builds a
 * private texture, m_nowTex, that the material shows as _RendTex. A press starts a stroke, Update
 * stamps the brush each frame, and a release compares the copy's total alpha with the source's.
 * Completion saves the operation, uses the item, calls the mission method, and freezes the final
 * look.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UIDETB : OperationBase, IPointerDownHandler, IPointerUpHandler
{
    public enum DrawType
    {
        Eraser,
        Draw,
    }

    /// <summary>
    /// x and y are passed by ref, but Draw and Eraser only read them.
    /// </summary>
    protected delegate void DrawTypeDelegate(ref int x, ref int y, Color color);

    public enum DrawShape
    {
        Diamond,
        Circle,
    }

    public DrawShape m_DrawShape = DrawShape.Circle;

    public DrawType m_DrawType;

    public Image m_Image;
    public Texture2D m_regionTex;
   

    /// <summary>
    /// Diameter in texture pixels; InitTex halves it, so 80 gives m_radius 40 and m_sqrRadius 1600.
    /// </summary>
    public int m_BrushScale = 80;      //笔刷大小缩放
    /// <summary>
    /// Draw completes above this share of the source's total alpha, and Eraser completes below 1
    /// minus it; 0.75 means above 75% or below 25%.
    /// </summary>
    public float m_CompleteRate = 0.75f;  //完全擦完的的比率

    protected Texture2D m_nowTex;          //现在的图片
    protected Vector2 m_startPos = Vector2.zero;
    protected Vector2 m_endPos = Vector2.zero;
    protected RectTransform m_trans;            //图片的坐标
    protected Canvas m_canvas;
    protected bool m_isEnter = false;

    protected int m_radius;                             //擦除图片的半径
    protected int m_halfRadius;
    protected int m_sqrRadius;
    /// <summary>
    /// Sum of the source texture's alpha, taken once in InitTex and used as the denominator of the
    /// completion test.
    /// </summary>
    protected float m_maxAlpha;
    /// <summary>
    /// Texture pixels per local unit; a 512-pixel texture on a 256-unit-wide rect gives 2.
    /// </summary>
    protected Vector2 m_Ratio;                // 贴图大小比坐标系宽度的比例
    /// <summary>
    /// Added to pivot-relative points to shift them into 0..size, which assumes a centred pivot.
    /// </summary>
    protected Vector2 m_halfSizedelta;

    protected delegate void DrawShapeDelegate(Vector2 position);

    protected DrawShapeDelegate m_DrawShapeMethod;

    protected DrawTypeDelegate m_DrawTypeMethod;

    protected Window_Bag m_Bag;

    public override void Init()
    {
        m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // A finished operation skips InitTex, so Complete relies on m_Image and m_regionTex set in
        // the inspector.
        if(m_Value == 1)
        {
            Complete();
        }
        else
            InitTex();
    }

    public virtual void OnPointerDown(PointerEventData data)
    {
        if (m_Bag.IsSelect(m_NeedItemName))
        {
            // Reads Input.mousePosition, not the event position; a stroke starts only if the press
            // lands inside the rect.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_startPos))
            {
                m_DrawShapeMethod(m_startPos);
                m_isEnter = true;
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(m_FloatingTextId))
                UIRoot.Instance.ShowTop(m_FloatingTextId);
        }
    }

    public virtual void OnPointerUp(PointerEventData data)
    {
        // Without the item selected, the press drew nothing, so the release is ignored.
        if (!m_Bag.IsSelect(m_NeedItemName))
        {
            return;
        }

        m_isEnter = false;

        //检测是否完全擦除
        float count = 0;

        //遍历擦除区域所有像素点的alpha值
        for (int i = 0; i < m_nowTex.width; i++)
        {
            for (int j = 0; j < m_nowTex.height; j++)
            {
                count += m_nowTex.GetPixel(i, j).a;
            }
        }

        // With m_maxAlpha 1000 and count 800, Draw completes because 0.8 > 0.75; Eraser would need
        // count below 250.
        if (m_DrawType == DrawType.Draw)
        {
            if (count / m_maxAlpha > m_CompleteRate)
            {
                GameDataManager.SaveOperationData(m_OperationName);
                m_Bag.UseItem(m_ItemDestroy);

                // Only a public method with this name is found; if none exists, the call is
                // skipped.
                var mi = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName);

                if (mi != null)
                {
                    mi.Invoke(MissionManager.Instance.m_MissionNow, null);
                }

                Complete();
            }
        }
        else if(count / m_maxAlpha < (1 - m_CompleteRate))
        {

            GameDataManager.SaveOperationData(m_OperationName);
            m_Bag.UseItem(m_ItemDestroy);

            var mi = MissionManager.Instance.m_MissionNow.GetType().GetMethod(m_OperationName);

            if (mi != null)
            {
                mi.Invoke(MissionManager.Instance.m_MissionNow, null);
            }
            Complete();
        }
    }

    private void Complete()
    {
        // Disabling the component stops Update from stamping further.
        m_Image.raycastTarget = false;
        enabled = false;
        // A finished Draw shows the full source texture; a finished Eraser hides the image.
        if (m_DrawType == DrawType.Draw)
            m_Image.material.SetTexture("_RendTex", m_regionTex);
        else
            m_Image.enabled = false;
    }


    public void InitTex()
    {
        m_radius = m_BrushScale / 2;
        m_halfRadius = m_radius / 2;
        m_sqrRadius = m_radius * m_radius;

        m_trans = transform as RectTransform;
        m_halfSizedelta = m_trans.sizeDelta *0.5f;
        m_canvas = UIRoot.Instance.m_Canvas;

        if (m_DrawShape == DrawShape.Circle)
            m_DrawShapeMethod = DrawCircle;
        else
            m_DrawShapeMethod = DrawDiamond;

        DrawTypeDelegate anotherMethod;

        // The opposite method seeds m_nowTex. Draw mode starts from the source colours with alpha
        // 0, so strokes reveal them; Eraser mode starts from a full copy, so strokes clear it.
        if (m_DrawType == DrawType.Draw)
        {
            m_DrawTypeMethod = Draw;
            anotherMethod = Eraser;
        }
        else
        {
            m_DrawTypeMethod = Eraser;
            anotherMethod = Draw;
        }

        //获得要擦除的图
        m_Image = GetComponent<Image>();

        //获得挡板贴花
        m_regionTex = m_Image.sprite.texture;

        //获得屏幕坐标和贴图的比例
        m_Ratio = new Vector2(m_regionTex.width / m_trans.sizeDelta.x, m_regionTex.height / m_trans.sizeDelta.y);

        // Same size as the source, without mipmaps, so pixel coordinates line up one to one.
        m_nowTex = new Texture2D(m_regionTex.width, m_regionTex.height, TextureFormat.ARGB32, false);

        //使用到的图片都需要设置成Read/Write enabled，表示这个图片可读写
        for (int i = 0; i < m_regionTex.width; i++)
        {
            for (int j = 0; j < m_regionTex.height; j++)
            {
                Color color = m_regionTex.GetPixel(i, j);

                m_maxAlpha += color.a;

                anotherMethod(ref i, ref j, color);
            }
        }

        // Apply uploads the SetPixel writes so the material can show them.
        m_nowTex.Apply();

        //给材质shader值传递图片
        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }

    protected void Update()
    {
        if (m_isEnter)
        {
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_endPos))
            {
                m_DrawShapeMethod(m_endPos);

                // The extra midpoint stamp narrows gaps left by fast moves; a jump from (0,0) to
                // (100,0) stamps at 100 and at 50.
                Vector2 midPos = (m_startPos + m_endPos) / 2;

                m_DrawShapeMethod(midPos);
            }

            m_startPos = m_endPos;
        }
    }

    private void OnDestroy()
    {
        // m_nowTex was created at runtime in InitTex, so it is destroyed along with this
        // component.
        Destroy(m_nowTex);
    }

    private void DrawCircle(Vector2 position)
    {
        // Local (-50, 20) with half size (128, 128) and ratio 2 maps to pixel (156, 296).
        int posX = (int)((position.x +  m_halfSizedelta.x )* m_Ratio.x);
        int posY = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y);

        int w = m_nowTex.width - 1;

        //两个for遍历笔刷区域，以写入的中心点为原点
        for (int i = -m_radius; i <= m_radius; i++)
        {
            int x = posX + i;

            // Only columns 1 to width-2 and rows 1 to height-1 are written; break is safe because
            // x and y only grow inside their loops.
            if (x >= w) //防止超出边界
                break;

            if (x <= 0)
                continue;

            for (int j = -m_radius; j <= m_radius; j++)
            {

                //制作为一个圆
                if (i * i + j * j >= m_sqrRadius)
                    continue;

                int y = posY + j;

                if (y >= m_nowTex.height)
                    break;

                if (y <= 0)
                    continue;

                // Passes the source pixel at the same place; Draw copies it and Eraser copies it
                // with zero alpha.
                m_DrawTypeMethod(ref x, ref y, m_regionTex.GetPixel(x, y));

            }
        }

        m_nowTex.Apply();

        //给材质shader值传递擦除后图片
        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }

    private void DrawDiamond(Vector2 position)
    {
        int posX = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x);
        int posY = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y);

        int w = m_nowTex.width - 1;

        //两个for遍历笔刷区域，以写入的中心点为原点
        for (int i = posX - m_radius; i <= posX + m_radius; i++)
        {
            for (int j = posY - m_radius; j <= posY + m_radius; j++)
            {

                if (i >= w || j >= m_nowTex.height)
                    break;

                if (i <= 0 || j <= 0)
                    continue;

                m_DrawTypeMethod(ref i, ref j, m_regionTex.GetPixel(i, j));
            }
        }

        m_nowTex.Apply();

        //给材质shader值传递擦除后图片
        m_Image.material.SetTexture("_RendTex", m_nowTex);
    }

    private void Draw(ref int x,ref int y, Color color)
    {
        m_nowTex.SetPixel(x, y, color);
    }


    private void Eraser(ref int x, ref int y, Color color)
    {
        // Keeps the source colour with zero alpha, which is also how Draw mode's starting copy is
        // seeded.
        color.a = 0;
        m_nowTex.SetPixel(x, y, color);

    }
}
