namespace ValviVex.Common
{
    /// <summary>
    /// IValviVex client.
    /// </summary>
    public interface IValviVexClient
    {
        /// <summary>
        /// Init the ValviVex 
        /// </summary>
        /// <param name="appId">application unique id.</param>
        void Init(string appId);

        /// <summary>
        /// Set the gdpr consent.
        /// </summary>
        /// <param name="consent">If set to <c>true</c> consent.</param>
        void SetGdprConsent(bool consent);

        /// <summary>
        /// In iOS application, user may device pause the game when switch to background
        /// But we may still want to show highest ecpm ads and trigger callback
        /// </summary>
        /// <param name="pause">If set to <c>true</c> pause.</param>
        void SetiOSAppPauseOnBackground(bool pause);

        /// <summary>
        /// Enables the logging features.
        /// </summary>
        /// <param name="enable">If set to <c>true</c> enable.</param>
        void SetLogEnable(bool enable);
    }
}
