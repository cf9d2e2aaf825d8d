/*
 * Screen positions for ads, with explicit values from Top 0 to Center 6.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Position of the ads.
    /// </summary>
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }
}
