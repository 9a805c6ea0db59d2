// Stand-in for Firebase Auth's signed-in user, a sign-in service that is not rebuilt here: the SDK
// contracts only name it.
namespace Firebase.Auth
{
    public class FirebaseUser
    {
    }
}
