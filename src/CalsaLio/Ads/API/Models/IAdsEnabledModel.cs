/*
 * Contract for the on and off state of ads and rewarded ads, queried per placement, and
 * initialized with the fullscreen and banner ad models.
 */
using CalsaLio.Ads.API.Data;

namespace CalsaLio.Ads.API.Models
{
	public interface IAdsEnabledModel
	{
		bool AreAdsEnabled { get; }
		bool AreRewardedAdsEnabled { get; }

		void Init( IFullscreenAdsModel fullscreenAdsModel, IBannerAdsModel bannerAdsModel );

		void EnableAds( bool isEnabled );

		bool IsAdEnabled( AdPlacement placement );
	}
}
