namespace CalsaLio.Ads.API.Models
{
	/// <summary>
	/// Banner lifetime is explicit through Create and Destroy; IsBannerShown reports the current
	/// state.
	/// </summary>
	public interface IBannerAdsModel : IBaseAdsModel
	{
		bool IsBannerShown { get; }
		/// <summary>
		/// Height of the banner. In pixels.
		/// </summary>
		float LastShownBannerHeight { get; }

		void CreateBanner();
		void DestroyBanner();
	}
}
