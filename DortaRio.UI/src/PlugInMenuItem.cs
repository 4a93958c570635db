using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DortaRio.UI
{
/// <summary>
/// Used to create menu items that can load plug ins
/// </summary>
public class PlugInMenuItem : System.Windows.Forms.MenuItem
{

	private System.ComponentModel.Container components = null;
	/// <summary>
	/// Set only by the typed constructor; the parameterless one leaves it null.
	/// </summary>
	private System.Type _ComponentType = null;
	/// <summary>
	/// Held by reference and not disposed by this item.
	/// </summary>
	private Icon _DisplayIcon = null;
	
	public PlugInMenuItem() : base()
	{
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();
	}
	/// <summary>
	/// Chains to the parameterless constructor so the designer setup still runs.
	/// </summary>
	public PlugInMenuItem(System.Type componentType) : this()
	{
		this._ComponentType = componentType;
	}

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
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

	#region Component Designer generated code
	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
	}
	#endregion


	public Type ComponentType
	{
		get{return this._ComponentType;}
	}
	public Icon DisplayIcon
	{
		get{return this._DisplayIcon;}
		set{this._DisplayIcon = value;}
	}
}
}
