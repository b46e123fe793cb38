/*
 * These xUnit tests check how a WGlobalizedObject subclass looks through TypeDescriptor. Display
 * names, descriptions and categories are expected to follow the thread's UI culture. Keys the
 * resources lack fall back to the property's own texts or the raw key. Values still pass through
 * the descriptors. A last test checks WResourceManager for null keys, unknown keys and manifest
 * streams.
 */
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace Renbevel.Globalization.Tests
{
	public class GlobalizedObjectTests
	{
		/// <summary>
		/// Other names keys the resources lack and has its own Description, so it exercises the
		/// fallbacks.
		/// </summary>
		private class Settings : WGlobalizedObject
		{
			[WGlobalizedCategory("LayoutCategory")]
			[WGlobalizedProperty("ColumnCount", Description = "ColumnCountDescription")]
			public int Columns { get; set; }

			public string UserName { get; set; }

			[WGlobalizedCategory("MissingCategory")]
			[WGlobalizedProperty("MissingName", Description = "MissingDescription")]
			[Description("Own description")]
			public string Other { get; set; }
		}

		[Fact]
		public void NamesAndDescriptionsFollowTheUICulture()
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(new Settings());
			// The descriptor is fetched once and read again after the culture changes, so texts
			// are expected to be looked up on each read rather than fixed when the collection is
			// built.
			PropertyDescriptor columns = properties["Columns"];

			Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			Assert.Equal("Number of columns", columns.DisplayName);
			Assert.Equal("How many columns the table shows.", columns.Description);
			// UserName has no globalized attribute, yet a translated name is still expected.
			Assert.Equal("User name", properties["UserName"].DisplayName);

			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
			Assert.Equal("Spaltenzahl", columns.DisplayName);
			Assert.Equal("Wie viele Spalten die Tabelle zeigt.", columns.Description);
			Assert.Equal("Benutzername", properties["UserName"].DisplayName);
		}

		[Fact]
		public void MissingKeysShowThePropertysOwnTexts()
		{
			// No culture is set here, so the fallback must hold whatever culture an earlier test
			// left on the thread.
			PropertyDescriptor other = TypeDescriptor.GetProperties(new Settings())["Other"];

			Assert.Equal("Other", other.DisplayName);
			Assert.Equal("Own description", other.Description);
		}

		[Fact]
		public void CategoriesAreLocalizedAndMissingKeysStay()
		{
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(new Settings());

			Assert.Equal("Darstellung", properties["Columns"].Category);
			// Unlike a missing name, which falls back to the property name, a missing category key
			// is shown as the key itself.
			Assert.Equal("MissingCategory", properties["Other"].Category);
		}

		[Fact]
		public void ValuesSetThroughTheGridReachTheObject()
		{
			Settings settings = new Settings();
			PropertyDescriptor columns = TypeDescriptor.GetProperties(settings)["Columns"];

			// Setting the value through the descriptor must reach the real property, so the object
			// and a read through the descriptor both show 4.
			columns.SetValue(settings, 4);

			Assert.Equal(4, settings.Columns);
			Assert.Equal(4, columns.GetValue(settings));
		}

		[Fact]
		public void ResourceManagerLooksUpKeysAndManifestResources()
		{
			Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

			// A null key gives an empty string while an unknown key gives null, so callers meet
			// both.
			Assert.Equal("", WResourceManager.getString(null));
			Assert.Null(WResourceManager.getString("NoSuchKey"));
			Assert.Equal("Layout", WResourceManager.getObject("LayoutCategory"));
			using (Stream stream = WResourceManager.getManifestResourceStream("WMRES.resources"))
			{
				Assert.NotNull(stream);
			}
			// A missing manifest resource gives null rather than an exception.
			Assert.Null(WResourceManager.getManifestResourceStream("NoSuchFile.txt"));
		}
	}
}
