namespace GoogleMobileAds.Api
{
    using System;

    /// <summary> Event args passed in a failed to load ad event. </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary> Gets the error message of the failure. </summary>
        public string Message { get; set; }
    }
}
