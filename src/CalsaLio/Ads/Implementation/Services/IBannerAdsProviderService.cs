/*
 * Banner provider contract that creates and destroys banners per placement and raises events on
 * show, which carries a float value, on click and on hide.
 */
using CalsaLio.Ads.API.Data;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services
{
    public interface IBannerAdsProviderService : IAdsProviderService
    {
        event UnityAction<float> OnBannerShow;
        event UnityAction OnBannerClick;
        event UnityAction OnBannerHide;

        void CreateBanner(AdPlacement placement);
        void DestroyBanner(AdPlacement placement);
    }
}
