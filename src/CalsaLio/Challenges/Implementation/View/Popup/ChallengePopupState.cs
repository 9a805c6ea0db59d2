/*
 * Lists challenge popup states; Start is zero and so is the default.
 */
namespace CalsaLio.Challenges.Implementation.View.Popup
{
    public enum ChallengePopupState
    {
        Start,
        Fail,
        Pause,
        Complete
    }
}
