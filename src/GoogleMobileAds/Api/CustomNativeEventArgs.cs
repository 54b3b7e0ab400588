namespace GoogleMobileAds.Api
{
    using System;

    /// <summary> Event args passed for custom native events.</summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary> Gets the corresponding custom native ad type.</summary>
        /// <value> The native ad.</value>
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
