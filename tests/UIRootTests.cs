// UIRoot's floating text, run by its tween sequence.
using UnityEngine;
using Xunit;

public class UIRootTests : GameTest
{
    [Fact]
    public void FloatingTextFadesAndRisesEachTimeItIsShown()
    {
        Boot();
        var root = UIRoot.Instance;
        var bg = root.m_FloatingBg;
        // The start height is taken once, and both rounds expect the same start, so each show
        // resets the position.
        float y0 = bg.rectTransform.localPosition.y;
        for (int shown = 0; shown < 2; shown++)
        {
            root.ShowFloatingText("hello");
            Assert.Equal("hello", root.m_FloatingText.text);
            // At 1.5 s the text is partly faded and partly risen; by 3.5 s it is invisible and 200
            // units up.
            Run(1.5f);
            Assert.InRange(bg.color.a, 0.2f, 0.8f);
            Assert.InRange(root.m_FloatingText.color.a, 0.2f, 0.8f);
            Assert.InRange(bg.rectTransform.localPosition.y, y0 + 20, y0 + 180);
            Run(2f);
            Assert.Equal(0, bg.color.a, 3);
            Assert.Equal(y0 + 200, bg.rectTransform.localPosition.y, 3);
        }
    }
}
