using System.IO;
using System.Xml.Serialization;

namespace Processing
{
	/// <summary>
	/// Keeps one settings object of type T, stored as XML in the program's config folder under the
	/// lower-cased type name (Settings gives settings.xml).
	/// </summary>
	public class AppProperties<T> where T : class, new()
	{
		public static class Settings
		{
			private static T mobjDefault;
			private static readonly object mobjLock = new object();

			#region Properties
			/// <summary>
			/// Loaded on first use.
			/// </summary>
			public static T Default
			{
				get
				{
					lock (mobjLock)
					{
						if (mobjDefault == null)
						{
							ReLoad();
						}
						return mobjDefault;
					}
				}
			}

			private static string FileName
			{
				get { return Path.Combine(Common.CONFIG_PATH, typeof(T).Name.ToLower() + ".xml"); }
			}
			#endregion

			#region Methods
			/// <summary>
			/// Reads the settings file; where none exists yet, the defaults shipped with the program
			/// (an embedded Processing.[type].xml), else a new object.
			/// </summary>
			public static void ReLoad()
			{
				lock (mobjLock)
				{
					XmlSerializer objSerializer = new XmlSerializer(typeof(T));

					if (File.Exists(FileName))
					{
						using (FileStream objStream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						{
							mobjDefault = (T)objSerializer.Deserialize(objStream);
						}
					}
					else
					{
						using (Stream objStream = typeof(Common).Assembly.GetManifestResourceStream("Processing." + typeof(T).Name + ".xml"))
						{
							mobjDefault = (objStream != null) ? (T)objSerializer.Deserialize(objStream) : new T();
						}
					}
				}
			}

			public static void Save()
			{
				lock (mobjLock)
				{
					Directory.CreateDirectory(Common.CONFIG_PATH);
					using (FileStream objStream = new FileStream(FileName, FileMode.Create, FileAccess.Write))
					{
						new XmlSerializer(typeof(T)).Serialize(objStream, Default);
					}
				}
			}
			#endregion
		}
	}
}
