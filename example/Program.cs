/*
 * Opens a Windows Forms window whose title comes from wUserDefinedResourceManager and whose
 * PropertyGrid edits a Settings object. An optional first argument sets the UI culture before any
 * text is read.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Renbevel.Globalization.Example
{
	/// <summary>
	/// Columns carries a resource key for its name and description as well as a category key, while
	/// UserName has only a category key.
	/// </summary>
	public class Settings : WGlobalizedObject
	{
		[WGlobalizedCategory("LayoutCategory")]
		[WGlobalizedProperty("ColumnCount", Description = "ColumnCountDescription")]
		public int Columns { get; set; }

		[WGlobalizedCategory("LayoutCategory")]
		public string UserName { get; set; }
	}

	static class Program
	{
		/// <summary>
		/// The first argument, such as de, sets the UI culture.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length > 0)
			{
				// This runs before the title and grid texts are looked up, so those lookups see
				// this culture.
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(args[0]);
			}
			// The path is assigned before GetWMText is called, so the lookup knows which folder to
			// read from.
			wUserDefinedResourceManager.startUpPath = Application.StartupPath;

			Form form = new Form();
			form.Text = wUserDefinedResourceManager.GetWMText(1);

			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = new Settings();
			form.Controls.Add(grid);

			Application.Run(form);
		}
	}
}
