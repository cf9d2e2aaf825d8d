using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A Gender object is used to configure a NetworkExtras object to specify the user's gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender type. This is the default value.
        /// </summary>
        Unknown,

        /// <summary>
        /// The user's gender is male.
        /// </summary>
        Male,

        /// <summary>
        /// The user's gender is female.
        /// </summary>
        Female
    }
}
