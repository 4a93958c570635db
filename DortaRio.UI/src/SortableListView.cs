/*
 * A details-view ListView that sorts itself by the clicked column and can fill itself from a
 * DataTable. Column clicks update a shared ListViewColumnSorter and re-sort. DataBind turns each
 * row into an item headed by a key column and keeps the DataRow in the item's Tag. Column settings
 * are saved and restored through UIHelper and UserSettings.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using DortaRio.Configuration;

namespace DortaRio.UI
{
public class SortableListView : System.Windows.Forms.ListView
{
	#region Private Fields
	private System.ComponentModel.Container components = null;
	private ListViewColumnSorter _Sorter = new ListViewColumnSorter();
	private DataTable _DataSource = null;
	private DataColumn _KeyColumn = null;
	#endregion

	#region Constructor/Destructor
	public SortableListView()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();
		// The field initializer has already created the sorter, and InitializeComponent has
		// already used it once; attaching it here makes every later Sort use it.
		this.ListViewItemSorter = _Sorter;
	}
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	#endregion

	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.View = System.Windows.Forms.View.Details;
		this.FullRowSelect = true;
		this.HideSelection = false;

		this.Sorting = SortOrder.Ascending;
		// re-sort on focal column
		this.SortList(new ColumnClickEventArgs(0));
		this.Sort();
	}
	#endregion

	#region Overridden base members
	protected override void OnColumnClick(ColumnClickEventArgs e)
	{
		base.OnColumnClick (e);
		SortList(e);

	}


	#endregion

	#region Private Methods
	/// <summary>
	/// Starting from column 0 with no order, the first call for column 0 sets ascending. Another
	/// click on column 0 gives descending, and a click on column 2 switches to column 2 ascending.
	/// </summary>
	private void SortList(ColumnClickEventArgs e)
	{
		if(e.Column == this._Sorter.SortColumn)
		{
			if(this._Sorter.Order == SortOrder.Ascending)
				this._Sorter.Order = SortOrder.Descending;
			else
				this._Sorter.Order = SortOrder.Ascending;
		}
		else
		{
			this._Sorter.SortColumn = e.Column;
			this._Sorter.Order = SortOrder.Ascending;
		}

		this.Sort();

	}

	#endregion

	#region Public methods
	public void SaveUserColumnSettings(UserSettings settings)
	{
		UIHelper.SaveListViewColumnSettings(this, settings);
	}

	/// <summary>
	/// Loads the current user's settings through UserSettings.GetUserSettings and saves them with
	/// the overload.
	/// </summary>
	public void SaveUserColumnSettings()
	{
		UserSettings settings = UserSettings.GetUserSettings();
		this.SaveUserColumnSettings(settings);
	}

	public void RestoreUserColumnSettings(UserSettings settings)
	{
		UIHelper.RestoreListViewColumnSettings(this, settings);
	}

	public void RestoreUserColumnSettings()
	{
		UserSettings settings = UserSettings.GetUserSettings();
		this.RestoreUserColumnSettings(settings);
	}

	public DataTable DataSource
	{
		get{return this._DataSource;}
		set{this._DataSource = value;}
	}

	public void DataBind(bool preserveColumnHeaders)
	{
		if(this._DataSource == null)
		{
			throw(new ApplicationException("DataBind cannot be called unless the DataSource property has been set."));
		}
		this.Items.Clear();
		// With preserveColumnHeaders, the existing headers stay and are not checked against the
		// table.
		if(!preserveColumnHeaders)
		{
			this.Columns.Clear();
			foreach (DataColumn currentCol in this._DataSource.Columns)
			{
				if(currentCol.Caption.Length > 0)
				this.Columns.Add(currentCol.Caption,
					-1,
					HorizontalAlignment.Left);
			}
		}
		foreach(DataRow row in this._DataSource.Rows)
		{
			ListViewItem newItem = null;
			// The key defaults to the first column with a caption and stays in the field for later
			// binds, even to another table.
			if(_KeyColumn == null)
			{
				foreach(DataColumn currentCol in this._DataSource.Columns)
				{
					if(currentCol.Caption.Length > 0)
					{
						this._KeyColumn = currentCol;
						break;
					}
				}
			}
			if(_KeyColumn == null)
			{
				throw(new System.ApplicationException("No DataSourceKeyColumn defined and all DataSource column " +
					"captions are blank and will not be displayed"));
			}
			newItem = new ListViewItem(row[this._KeyColumn.Ordinal].ToString());
			newItem.Tag = row;
			// The key column appears once, as item text; every other captioned column follows as a
			// sub-item in table order, and uncaptioned columns are dropped.
			foreach(DataColumn currentCol in this._DataSource.Columns)
			{
				if(currentCol.Caption.Length > 0)
				{
					if(currentCol.Ordinal != _KeyColumn.Ordinal)
					{
						newItem.SubItems.Add(row[currentCol.Ordinal].ToString());
					}
				}
			}
			this.Items.Add(newItem);
		}
	}

	public void DataBind()
	{
		this.DataBind(false);
	}

	/// <summary>
	/// After this, DataBind adds no headers and throws unless DataSourceKeyColumn is already set.
	/// </summary>
	public void ClearDataSourceCaptions()
	{
		if(this._DataSource == null)
		{
			throw(new ApplicationException("ClearDataSourceCaptions cannot be called unless the DataSource property has been set."));
		}
		foreach (DataColumn currentCol in this._DataSource.Columns)
		{
			currentCol.Caption = string.Empty;
		}
	}

	public DataColumn DataSourceKeyColumn
	{
		get{return this._KeyColumn;}
		set{this._KeyColumn = value;}
	}
	#endregion
}
}
