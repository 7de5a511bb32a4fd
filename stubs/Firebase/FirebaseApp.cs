// Stand-in for the Firebase app: the one instance that the game hands to the editor extensions.
namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
    }
}
