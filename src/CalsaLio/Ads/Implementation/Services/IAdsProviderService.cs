/*
 * Base ad provider contract exposing an ID string and a consent setter.
 */
namespace CalsaLio.Ads.Implementation.Services
{
	public interface IAdsProviderService
	{
		string ProviderID { get; }

		void SetConsent( bool consent );
	}
}
