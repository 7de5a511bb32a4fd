// Stand-in for the Firebase app: it only records the database URL that the game gives it.
namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        public string DatabaseUrl { get; internal set; }
    }
}
