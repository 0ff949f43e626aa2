// Stand-in for the Chartboost ads SDK: no ad or page is shown; it prints what the game asked for.
namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public static class Chartboost
	{
		public static void showMoreApps(CBLocation location) => System.Console.WriteLine("Chartboost: more apps page asked for at " + location);
	}
}
