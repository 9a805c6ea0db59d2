/*
 * Contract for signing in through Firebase Auth; it reports either a FirebaseUser or an error
 * callback.
 */
using UnityEngine.Events;
using Firebase.Auth;

namespace CalsaLio.Auth
{
	public interface IAuthProviderService
	{
        void SignIn(UnityAction<FirebaseUser> onSuccess, UnityAction onError);
    }
}
