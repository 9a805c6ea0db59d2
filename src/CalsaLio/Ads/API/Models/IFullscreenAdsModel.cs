/*
 * Fullscreen ad contract that checks readiness and tries to show an ad per placement, returning
 * whether it showed, and signals completion through OnAdComplete.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Signals;

namespace CalsaLio.Ads.API.Models
{
	public interface IFullscreenAdsModel : IBaseAdsModel
	{
		OnAdCompleteSignal OnAdComplete { get; }

		bool IsAdReady( AdPlacement placement );
		bool TryShowAd( AdPlacement placement );
		string GetProviderId();
	}
}
