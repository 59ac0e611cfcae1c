// Plain stand-in for the sign-in service's plug-in: activating it changes nothing here, since the
// Social stand-in already is the platform.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() { }
	}
}
