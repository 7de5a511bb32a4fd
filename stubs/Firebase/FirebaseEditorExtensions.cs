// Stand-in for Firebase's editor extensions: setting the database URL dials nothing.
namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp _app, string _url)
        {
        }
    }
}
