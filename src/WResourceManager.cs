/*
 * Looks up localized text, objects and embedded streams in the assembly's compiled resources, and
 * separately reads numbered texts from a plain key;value file. WResourceManager creates one shared
 * ResourceManager when the class is first used and turns lookup errors into null.
 * wUserDefinedResourceManager reads its file on the first GetWMText call, preferring a copy in a
 * subfolder named after the current UI language. It keeps the parsed list until clearResources
 * drops it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace Renbevel.Globalization
{
	public class WResourceManager
	{
		static ResourceManager msResManager;
		static bool msInitialized;
		static object mResRef;

		static WResourceManager()
		{
			if(!msInitialized)
			{
				init();
				msInitialized = true;
			}
		}

		public static void init()
		{
			if(!msInitialized)
			{
				mResRef = new WMRES();
				// ResourceManager(Type) takes its base name from WMRES's full type name and
				// searches WMRES's assembly, so the resource files must carry that name.
				msResManager = new ResourceManager(mResRef.GetType());
			}
		}

		/// <summary>
		/// Returns an empty string for a null key, but null for a key the resources lack or a failed
		/// lookup; callers then show the unlocalized text.
		/// </summary>
		public static string getString(string sResId)
		{
			string retString = "";
			try
			{
				if (sResId != null)
				{
					retString = msResManager.GetString(sResId);
				}
			}
			catch(System.Exception)
			{
				retString = null;
			}

			return retString;
		}

		/// <summary>
		/// Missing keys and errors both give null.
		/// </summary>
		public static object getObject(string sResId)
		{
			object retObject = null;

			try
			{
				retObject = msResManager.GetObject(sResId);
			}
			catch(System.Exception)
			{
			}

			return retObject;
		}

		public static System.IO.Stream getManifestResourceStream(string sResId)
		{
			Stream retStream = null;

			try
			{
				// This overload prefixes the name with WMRES's namespace, so "logo.png" is looked
				// up as Renbevel.Globalization.logo.png.
				retStream = mResRef.GetType().Assembly.GetManifestResourceStream(mResRef.GetType(), sResId);
			}
			catch(System.Exception)
			{
			}

			return retStream;
		}
	}

	class WMRES
	{
		public WMRES()
		{
		}
	}

	public static class wUserDefinedResourceManager
	{
		private sealed class Resource : IEquatable<Resource>
		{
			private readonly int m_Key;
			private readonly string m_Value;

			public Resource(
				int key,
				string value)
			{
				m_Key = key;
				m_Value = value;
			}

			public int Key
			{
				get { return m_Key; }
			}

			public string Value
			{
				get { return m_Value; }
			}

			/// <summary>
			/// Only keys are compared, so GetWMText can find an entry using a probe whose value is
			/// null.
			/// </summary>
			public bool Equals(Resource other)
			{
				bool result = false;

				if ((other != null) &&
					(this.m_Key == other.m_Key))
				{
					result = true;
				}

				return result;
			}
		}

		public static string startUpPath
		{
			get;
			set;
		}

		private static List<Resource> m_Resources;

		/// <summary>
		/// The next GetWMText then reads the file again, for example after startUpPath or the UI
		/// culture has changed.
		/// </summary>
		public static void clearResources()
		{
			m_Resources = null;
		}

		private static List<Resource> GetResource()
		{
			if (m_Resources == null)
			{
				m_Resources = new List<Resource>();

				StreamReader fileReader = null;

				// A read error keeps the lines parsed before it.
				try
				{
					bool fileFound = false;
					string fileName = @"\WMCR.TXT";

					// For startUpPath dir and culture de-DE this is dir\de\WMCR.TXT; if that file
					// is absent, dir\WMCR.TXT is tried.
					string testFilePath = Path.Combine(startUpPath, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName) + fileName;

					if (File.Exists(testFilePath))
					{
						fileFound = true;
					}
					else
					{
						testFilePath = startUpPath + fileName;

						if (File.Exists(testFilePath))
						{
							fileFound = true;
						}
					}

					// When neither file exists, the empty list stays cached, so each key returns
					// an empty string until clearResources.
					if (fileFound)
					{
						fileReader = new StreamReader(testFilePath, System.Text.Encoding.Default);

						string line = string.Empty;

						while ((line = fileReader.ReadLine()) != null)
						{
							int splitIndex = -1;

							// Only the first semicolon splits, so "12;Open;Save" stores key 12
							// with the value "Open;Save"; lines without a semicolon are skipped.
							splitIndex = line.IndexOf(';');

							if (splitIndex != -1)
							{
								try
								{
									m_Resources.Add(new Resource(System.Convert.ToInt32(line.Substring(0, splitIndex)), line.Substring(splitIndex + 1)));
								}
								catch (FormatException)
								{
								}
								catch (OverflowException)
								{
								}
							}
						}

						fileReader.Close();
					}
				}
				catch (IOException)
				{
				}
				finally
				{
					if (fileReader != null)
					{
						fileReader.Close();
					}
				}
			}

			return m_Resources;
		}

		public static string GetWMText(int resKey)
		{
			Resource keyResource = new Resource(resKey, null);
      
			string retString = string.Empty;

			// With duplicate keys, the first matching line in the file wins.
			int foundIndex = GetResource().IndexOf(keyResource);
      
			if (foundIndex != -1)
			{
				retString = GetResource()[foundIndex].Value;
			}

			return retString;
		}
	}
}
