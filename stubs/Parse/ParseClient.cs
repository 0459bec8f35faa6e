// Stand-in for the Parse SDK's ParseClient (namespace Parse). The game's backend is not rebuilt:
// Initialize only keeps the configuration; every object lives in the in-process store (ParseStore).
namespace Parse
{
	public static class ParseClient
	{
		public class Configuration
		{
			public string ApplicationId { get; set; }
			public string Server { get; set; }
			public string WindowsKey { get; set; }
		}

		internal static Configuration CurrentConfiguration;

		public static void Initialize(Configuration configuration)
		{
			CurrentConfiguration = configuration;
		}
	}
}
