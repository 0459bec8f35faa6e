// Stand-in for the PelraRa native plugin (Android runtime permission check): permission is granted.
namespace PelraRa
{
	public class PelraRaPlugin : Singleton<PelraRaPlugin>
	{
		public bool checkPermission()
		{
			return true;
		}
	}
}
