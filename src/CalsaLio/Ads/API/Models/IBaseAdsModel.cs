/*
 * Shared base for ad models, covering consent setting and callback reset.
 */
namespace CalsaLio.Ads.API.Models
{
	public interface IBaseAdsModel
	{
		void SetConsent( bool consent );
		void ResetCallbacks();
	}
}
