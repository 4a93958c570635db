/*
 * Lets a Windows Forms menu tree draw its items with 16x16 icons. Callers register
 * text-to-resource mappings with AddMenuIconMapping, then call ConfigureMenuForCustomDrawing,
 * which walks the menu recursively and attaches draw and measure handlers to separators, mapped
 * items and PlugInMenuItem instances. At paint time the icon comes from the item's mapping, loaded
 * as an embedded resource, or from the plug-in's DisplayIcon, and IconMenu does the drawing.
 * Mappings should be added before configuring, because plain unmapped items that are not already
 * owner-drawn get no handlers.
 */
using DortaRio.UI.Graphics;
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace DortaRio.UI
{
	/// <summary>
	/// Summary description for GraphicalMenu.
	/// </summary>
	public class GraphicalMenuManager
	{
		public GraphicalMenuManager()
		{
		}

		public GraphicalMenuManager(Type resourceType)
			: this(resourceType, null)
		{
		}

		public GraphicalMenuManager(MainMenu menuRef)
			: this(null, menuRef)
		{
		}

		public GraphicalMenuManager(Type resourceType, MainMenu menuRef)
		{
			this._ResourceType = resourceType;
			this._Menu = menuRef;
		}

		private NameValueCollection MenuItemIconMappings
		{
			get { return this._MenuItemIconMappings; }
		}

		public void ConfigureMenuForCustomDrawing()
		{
			// Requires Menu to be set first; this overload passes _Menu straight into the
			// recursive walk.
			ConfigureMenuForCustomDrawing(_Menu);
		}

		public void ConfigureMenuForCustomDrawing(System.Windows.Forms.Menu menu)
		{
			foreach (MenuItem item in menu.MenuItems)
			{
				// Separators ("-") are forced owner-drawn, so they also receive the handlers
				// below.
				if (item.Text == "-")
				{
					item.OwnerDraw = true;
				}

				string resourceName = this._MenuItemIconMappings[item.Text] as string;
				PlugInMenuItem extendedItem = item as PlugInMenuItem;

				if (null == resourceName && null == extendedItem && !item.OwnerDraw)
				{
					item.OwnerDraw = false;
				}
				else
				{
					item.OwnerDraw = true;
					// Handlers are added on every call, so configuring the same menu twice
					// attaches each handler twice.
					item.DrawItem += new DrawItemEventHandler(this.CustomIconMenuDraw);
					item.MeasureItem += new MeasureItemEventHandler(this.CustomIconMenuMeasureItem);
				}

				if (item.MenuItems.Count > 0)
				{
					ConfigureMenuForCustomDrawing(item);
				}
			}
		}

		public void AddMenuIconMapping(string menuText, string resourceName)
		{
			// Adding the same menu text twice makes the lookup return both resource names joined
			// by a comma.
			this.MenuItemIconMappings.Add(menuText, resourceName);
		}

		private void CustomIconMenuMeasureItem(object sender, MeasureItemEventArgs e)
		{
			IconMenu.MeasureItems(e, (MenuItem)sender);
		}

		private void CustomIconMenuDraw(object sender, DrawItemEventArgs e)
		{
			MenuItem item = sender as MenuItem;
			string mapping = this._MenuItemIconMappings[item.Text] as string;

			Icon original = null; Icon sized = null;
			// A text mapping takes precedence over a plug-in's own icon.
			if (mapping == null)
			{
				PlugInMenuItem plugin = sender as PlugInMenuItem;
				if (null == plugin)
				{
					IconMenu.DrawItems(e, item, null);
					return;
				}

				original = plugin.DisplayIcon;
				sized = new System.Drawing.Icon(original, 16, 16);
				IconMenu.DrawItems(e, item, sized);
				// The plug-in's own icon stays; only the scaled copy made here is released.
				sized.Dispose();
				return;
			}

			if (this._ResourceType == null)
			{
				// Without ResourceType, the resource is resolved relative to this class's type.
				original = new System.Drawing.Icon(this.GetType(), mapping);
			}
			else
			{
				original = new System.Drawing.Icon(_ResourceType, mapping);
			}

			// The icons are created on each paint, so both are disposed right after drawing.
			sized = new System.Drawing.Icon(original, 16, 16);
			IconMenu.DrawItems(e, item, sized);
			sized.Dispose();
			original.Dispose();
		}

		public Type ResourceType
		{
			get { return this._ResourceType; }
			set { this._ResourceType = value; }
		}
		private Type _ResourceType = null;

		public MainMenu Menu
		{
			get { return this._Menu; }
			set { this._Menu = value; }
		}
		private MainMenu _Menu = null;

		private NameValueCollection _MenuItemIconMappings = new NameValueCollection();
	}
}
