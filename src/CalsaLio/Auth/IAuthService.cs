/*
 * Authentication contract covering init, sign-in, Facebook sign-in and sign-out, the current user
 * and provider state, and an OnAuthenticate signal.
 */
namespace CalsaLio.Auth
{
	public interface IAuthService
	{
		OnAuthenticateSignal OnAuthenticate { get; }

		string UserID { get; }
		bool IsAuthenticated { get; }
		string CurrentAuthProvider { get; }

        void Init();

		void SignIn();

		void SignInWithFacebook();

		void SignOut();
	}
}
