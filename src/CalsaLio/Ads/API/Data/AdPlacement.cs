/*
 * Lists ad placements, each given an explicit integer value.
 */
namespace CalsaLio.Ads.API.Data
{
	public enum AdPlacement
	{
		Default = 0,
		Continue = 1,
		Currency = 2,
		Custom = 3,
		Death = 4,
		Restart = 5,
		Banner = 6,
		FreeLetter = 7,
		SpeedUpWordTimer = 8,
	}
}
