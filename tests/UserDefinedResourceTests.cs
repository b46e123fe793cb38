/*
 * These tests cover wUserDefinedResourceManager, which reads numbered texts from WMCR.TXT files
 * under startUpPath. A file in the culture's subfolder is preferred over the root file.
 * WriteFolder builds a fresh temporary folder with a root file and an optional de file, then
 * points the manager at it.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Renbevel.Globalization.Tests
{
	public class UserDefinedResourceTests
	{
		private static void WriteFolder(string rootText, string germanText)
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(folder, "de"));
			File.WriteAllText(Path.Combine(folder, "WMCR.TXT"), rootText);
			if (germanText != null)
			{
				File.WriteAllText(Path.Combine(folder, "de", "WMCR.TXT"), germanText);
			}
			wUserDefinedResourceManager.startUpPath = folder;
			// Texts loaded earlier stay in use until this call, so without it the previous
			// folder's texts would still be returned.
			wUserDefinedResourceManager.clearResources();
		}

		[Fact]
		public void LanguageFolderIsReadFirstAndClearResourcesFollowsTheCulture()
		{
			WriteFolder("1;Settings\n", "1;Einstellungen\n");
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
			Assert.Equal("Einstellungen", wUserDefinedResourceManager.GetWMText(1));

			Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
			// The text is still German because loaded texts stay until clearResources. After that,
			// no en folder exists, so the root file's text is returned.
			Assert.Equal("Einstellungen", wUserDefinedResourceManager.GetWMText(1));
			wUserDefinedResourceManager.clearResources();
			Assert.Equal("Settings", wUserDefinedResourceManager.GetWMText(1));
		}

		[Fact]
		public void LinesSplitAtTheFirstSemicolonAndBadLinesAreSkipped()
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
			// There is no de file, so the root file is read. The first two lines are skipped as
			// malformed, 12 keeps "A;B" after the first semicolon, the first line for 3 wins, and
			// the unknown key 99 gives an empty string.
			WriteFolder("no semicolon\nx;not a number\n12;A;B\n3;first\n3;second\n", null);

			Assert.Equal("A;B", wUserDefinedResourceManager.GetWMText(12));
			Assert.Equal("first", wUserDefinedResourceManager.GetWMText(3));
			Assert.Equal("", wUserDefinedResourceManager.GetWMText(99));
		}
	}
}
