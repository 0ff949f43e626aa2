// Stand-in for Google Play Games sign-in: no account or service is reached; it prints the sign-out.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public void SignOut() => System.Console.WriteLine("Google Play Games: signed out");
	}
}
