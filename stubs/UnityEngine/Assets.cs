// Stand-in for UnityEngine.Resources and the asset types TextAsset, Sprite, Texture2D, AudioClip
// (Unity engine): a file in the game's Resources folder gives a TextAsset; missing art or prefabs
// give blank placeholders named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get; internal set; } = Array.Empty<byte>();
	}

	public class Sprite : Object { }

	public class Texture2D : Object { }

	public class AudioClip : Object { }

	public static class Resources
	{
		static readonly string[] textExtensions = { ".xml", ".csv", ".txt", ".json", ".bytes" };
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		/// The Resources folder copied beside the built assembly (src/Game.csproj copies src/Resources/**).
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void Clear() { loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if( loaded.TryGetValue((path, systemTypeInstance), out Object found) && found ) return found;
			Object asset = Make(path, systemTypeInstance);
			if( asset is not null ) loaded[(path, systemTypeInstance)] = asset;
			return asset;
		}

		static Object Make(string path, Type type)
		{
			string leaf = path.Substring(path.LastIndexOf('/') + 1);
			if( type == typeof(Object) || type == typeof(TextAsset) )
			{
				foreach( string ext in textExtensions )
				{
					string file = Path.Combine(Folder, path + ext);
					if( File.Exists(file) ) return new TextAsset { name = leaf, bytes = File.ReadAllBytes(file) };
				}
				if( type == typeof(TextAsset) ) return null;
			}
			if( type == typeof(Object) || type == typeof(GameObject) ) return Engine.CreatePrefab(leaf);
			if( type == typeof(Sprite) ) return new Sprite { name = leaf };
			if( type == typeof(Texture2D) ) return new Texture2D { name = leaf };
			if( type == typeof(AudioClip) ) return new AudioClip { name = leaf };
			return null;
		}
	}
}
