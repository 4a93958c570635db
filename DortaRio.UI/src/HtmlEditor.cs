/*
 * Hosts the WebBrowser ActiveX control as a WYSIWYG HTML editor, with a toolbar and two tabs:
 * Preview (the browser) and Html View (a plain text box). Each toolbar button's Tag is an editing
 * command name, which tbMain_ButtonClick passes to the document's execCommand; Font and
 * InsertImage first collect values through dialogs. Setting Source writes the markup to a file in
 * the internet cache folder and navigates the browser to it. axMain_DocumentComplete then switches
 * the loaded page into design mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using mshtml;
using AxSHDocVw;

namespace DortaRio.UI
{
public sealed class HtmlEditor : System.Windows.Forms.UserControl
{

	private System.ComponentModel.IContainer components;
	/// <summary>
	/// The edited page is this browser's Document, cast to HTMLDocumentClass wherever it is used; a
	/// null Document is treated as no page loaded.
	/// </summary>
	private AxSHDocVw.AxWebBrowser axMain;
	private System.Windows.Forms.Panel pnlMain;
	private System.Windows.Forms.TabControl tcMain;
	private System.Windows.Forms.TabPage tabPreview;
	private System.Windows.Forms.TabPage tabHtml;
	/// <summary>
	/// Holds only a snapshot of the markup: it is refreshed from Source when Html View is selected
	/// and written back when Preview is selected.
	/// </summary>
	private System.Windows.Forms.TextBox txtSource;
	private System.Windows.Forms.ImageList ilMain;
	private System.Windows.Forms.ToolBar tbMain;
	private System.Windows.Forms.ToolBarButton tbbBold;
	private System.Windows.Forms.ToolBarButton tbbUnderline;
	private System.Windows.Forms.ToolBarButton tbbSep1;
	private System.Windows.Forms.ToolBarButton tbbCut;
	private System.Windows.Forms.ToolBarButton tbbCopy;
	private System.Windows.Forms.ToolBarButton tbbPaste;
	private System.Windows.Forms.ToolBarButton tbbDelete;
	private System.Windows.Forms.ToolBarButton tbbSep2;
	private System.Windows.Forms.ToolBarButton tbbSelectAll;
	private System.Windows.Forms.ToolBarButton tbbSep3;
	private System.Windows.Forms.ToolBarButton tbbSep4;
	private System.Windows.Forms.ToolBarButton tbbUndo;
	private System.Windows.Forms.ToolBarButton tbbRedo;
	private System.Windows.Forms.ToolBarButton tbbItalic;
	private System.Windows.Forms.ToolBarButton tbbJustifyLeft;
	private System.Windows.Forms.ToolBarButton tbbJustifyCenter;
	private System.Windows.Forms.ToolBarButton tbbJustifyRight;
	private System.Windows.Forms.ToolBarButton tbbJustifyFull;
	private System.Windows.Forms.ToolBarButton tbbJustifyNone;
	private System.Windows.Forms.ToolBarButton tbbSep5;
	private System.Windows.Forms.ToolBarButton tbbCreateLink;
	private System.Windows.Forms.ToolBarButton tbbUnlink;
	private System.Windows.Forms.ToolBarButton tbbFont;
	private System.Windows.Forms.FontDialog fntMain;
	private System.Windows.Forms.ToolBarButton tbbInsertImage;
	private System.Windows.Forms.OpenFileDialog ofdImage;
	public HtmlEditor()
	{
		InitializeComponent();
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
	#region Component Designer generated code

	/// <summary>
	/// Besides layout, this sets each button's Tag, which is the command run on click, and its
	/// ImageIndex into ilMain; renaming a Tag changes what the button does.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HtmlEditor));
		this.axMain = new AxSHDocVw.AxWebBrowser();
		this.pnlMain = new System.Windows.Forms.Panel();
		this.tcMain = new System.Windows.Forms.TabControl();
		this.tabPreview = new System.Windows.Forms.TabPage();
		this.tabHtml = new System.Windows.Forms.TabPage();
		this.txtSource = new System.Windows.Forms.TextBox();
		this.ilMain = new System.Windows.Forms.ImageList(this.components);
		this.tbMain = new System.Windows.Forms.ToolBar();
		this.tbbBold = new System.Windows.Forms.ToolBarButton();
		this.tbbItalic = new System.Windows.Forms.ToolBarButton();
		this.tbbUnderline = new System.Windows.Forms.ToolBarButton();
		this.tbbFont = new System.Windows.Forms.ToolBarButton();
		this.tbbSep1 = new System.Windows.Forms.ToolBarButton();
		this.tbbCut = new System.Windows.Forms.ToolBarButton();
		this.tbbCopy = new System.Windows.Forms.ToolBarButton();
		this.tbbPaste = new System.Windows.Forms.ToolBarButton();
		this.tbbDelete = new System.Windows.Forms.ToolBarButton();
		this.tbbSep2 = new System.Windows.Forms.ToolBarButton();
		this.tbbJustifyLeft = new System.Windows.Forms.ToolBarButton();
		this.tbbJustifyCenter = new System.Windows.Forms.ToolBarButton();
		this.tbbJustifyRight = new System.Windows.Forms.ToolBarButton();
		this.tbbJustifyFull = new System.Windows.Forms.ToolBarButton();
		this.tbbJustifyNone = new System.Windows.Forms.ToolBarButton();
		this.tbbSep3 = new System.Windows.Forms.ToolBarButton();
		this.tbbSelectAll = new System.Windows.Forms.ToolBarButton();
		this.tbbSep4 = new System.Windows.Forms.ToolBarButton();
		this.tbbUndo = new System.Windows.Forms.ToolBarButton();
		this.tbbRedo = new System.Windows.Forms.ToolBarButton();
		this.tbbSep5 = new System.Windows.Forms.ToolBarButton();
		this.tbbCreateLink = new System.Windows.Forms.ToolBarButton();
		this.tbbUnlink = new System.Windows.Forms.ToolBarButton();
		this.tbbInsertImage = new System.Windows.Forms.ToolBarButton();
		this.fntMain = new System.Windows.Forms.FontDialog();
		this.ofdImage = new System.Windows.Forms.OpenFileDialog();
		((System.ComponentModel.ISupportInitialize)(this.axMain)).BeginInit();
		this.pnlMain.SuspendLayout();
		this.tcMain.SuspendLayout();
		this.tabPreview.SuspendLayout();
		this.tabHtml.SuspendLayout();
		this.SuspendLayout();
		// 
		// axMain
		// 
		this.axMain.ContainingControl = this;
		this.axMain.Dock = System.Windows.Forms.DockStyle.Fill;
		this.axMain.Enabled = true;
		this.axMain.Location = new System.Drawing.Point(0, 0);
		this.axMain.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMain.OcxState")));
		this.axMain.Size = new System.Drawing.Size(476, 151);
		this.axMain.TabIndex = 0;
		this.axMain.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.axMain_DocumentComplete);
		// 
		// pnlMain
		// 
		this.pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.pnlMain.Controls.Add(this.axMain);
		this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
		this.pnlMain.Location = new System.Drawing.Point(0, 0);
		this.pnlMain.Name = "pnlMain";
		this.pnlMain.Size = new System.Drawing.Size(480, 155);
		this.pnlMain.TabIndex = 1;
		// 
		// tcMain
		// 
		this.tcMain.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.tcMain.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
		this.tcMain.Controls.Add(this.tabPreview);
		this.tcMain.Controls.Add(this.tabHtml);
		this.tcMain.Location = new System.Drawing.Point(8, 40);
		this.tcMain.Name = "tcMain";
		this.tcMain.SelectedIndex = 0;
		this.tcMain.Size = new System.Drawing.Size(488, 184);
		this.tcMain.TabIndex = 1;
		this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
		// 
		// tabPreview
		// 
		this.tabPreview.Controls.Add(this.pnlMain);
		this.tabPreview.Location = new System.Drawing.Point(4, 25);
		this.tabPreview.Name = "tabPreview";
		this.tabPreview.Size = new System.Drawing.Size(480, 155);
		this.tabPreview.TabIndex = 0;
		this.tabPreview.Text = "Preview";
		// 
		// tabHtml
		// 
		this.tabHtml.Controls.Add(this.txtSource);
		this.tabHtml.Location = new System.Drawing.Point(4, 25);
		this.tabHtml.Name = "tabHtml";
		this.tabHtml.Size = new System.Drawing.Size(480, 155);
		this.tabHtml.TabIndex = 1;
		this.tabHtml.Text = "Html View";
		// 
		// txtSource
		// 
		this.txtSource.Dock = System.Windows.Forms.DockStyle.Fill;
		this.txtSource.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
		this.txtSource.HideSelection = false;
		this.txtSource.Location = new System.Drawing.Point(0, 0);
		this.txtSource.Multiline = true;
		this.txtSource.Name = "txtSource";
		this.txtSource.ScrollBars = System.Windows.Forms.ScrollBars.Both;
		this.txtSource.Size = new System.Drawing.Size(480, 155);
		this.txtSource.TabIndex = 0;
		this.txtSource.Text = "";
		// 
		// ilMain
		// 
		this.ilMain.ImageSize = new System.Drawing.Size(16, 16);
		this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
		this.ilMain.TransparentColor = System.Drawing.Color.Transparent;
		// 
		// tbMain
		// 
		this.tbMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																				  this.tbbBold,
																				  this.tbbItalic,
																				  this.tbbUnderline,
																				  this.tbbFont,
																				  this.tbbSep1,
																				  this.tbbCut,
																				  this.tbbCopy,
																				  this.tbbPaste,
																				  this.tbbDelete,
																				  this.tbbSep2,
																				  this.tbbJustifyLeft,
																				  this.tbbJustifyCenter,
																				  this.tbbJustifyRight,
																				  this.tbbJustifyFull,
																				  this.tbbJustifyNone,
																				  this.tbbSep3,
																				  this.tbbSelectAll,
																				  this.tbbSep4,
																				  this.tbbUndo,
																				  this.tbbRedo,
																				  this.tbbSep5,
																				  this.tbbCreateLink,
																				  this.tbbUnlink,
																				  this.tbbInsertImage});
		this.tbMain.DropDownArrows = true;
		this.tbMain.ImageList = this.ilMain;
		this.tbMain.Location = new System.Drawing.Point(5, 5);
		this.tbMain.Name = "tbMain";
		this.tbMain.ShowToolTips = true;
		this.tbMain.Size = new System.Drawing.Size(494, 28);
		this.tbMain.TabIndex = 2;
		this.tbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbMain_ButtonClick);
		// 
		// tbbBold
		// 
		this.tbbBold.ImageIndex = 0;
		this.tbbBold.Tag = "Bold";
		this.tbbBold.ToolTipText = "Toggle Bold for Selected Text";
		// 
		// tbbItalic
		// 
		this.tbbItalic.ImageIndex = 1;
		this.tbbItalic.Tag = "Italic";
		this.tbbItalic.ToolTipText = "Toggle Italics for Selected Text";
		// 
		// tbbUnderline
		// 
		this.tbbUnderline.ImageIndex = 2;
		this.tbbUnderline.Tag = "Underline";
		this.tbbUnderline.ToolTipText = "Toggle Underline for Selected Text";
		// 
		// tbbFont
		// 
		this.tbbFont.ImageIndex = 17;
		this.tbbFont.Tag = "Font";
		// 
		// tbbSep1
		// 
		this.tbbSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		// 
		// tbbCut
		// 
		this.tbbCut.ImageIndex = 3;
		this.tbbCut.Tag = "Cut";
		this.tbbCut.ToolTipText = "Copies the current selection to the clipboard and then deletes it";
		// 
		// tbbCopy
		// 
		this.tbbCopy.ImageIndex = 4;
		this.tbbCopy.Tag = "Copy";
		this.tbbCopy.ToolTipText = "Copies the current selection to the clipboard";
		// 
		// tbbPaste
		// 
		this.tbbPaste.ImageIndex = 5;
		this.tbbPaste.Tag = "Paste";
		this.tbbPaste.ToolTipText = "Overwrites the contents of the clipboard on the current selection";
		// 
		// tbbDelete
		// 
		this.tbbDelete.ImageIndex = 6;
		this.tbbDelete.Tag = "Delete";
		this.tbbDelete.ToolTipText = "Deletes the current selection";
		// 
		// tbbSep2
		// 
		this.tbbSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		// 
		// tbbJustifyLeft
		// 
		this.tbbJustifyLeft.ImageIndex = 7;
		this.tbbJustifyLeft.Tag = "JustifyLeft";
		this.tbbJustifyLeft.ToolTipText = "Left justifies the format block in which the current select is located";
		// 
		// tbbJustifyCenter
		// 
		this.tbbJustifyCenter.ImageIndex = 8;
		this.tbbJustifyCenter.Tag = "JustifyCenter";
		this.tbbJustifyCenter.ToolTipText = "Centers the format block in which the current select is located";
		// 
		// tbbJustifyRight
		// 
		this.tbbJustifyRight.ImageIndex = 9;
		this.tbbJustifyRight.Tag = "JustifyRight";
		this.tbbJustifyRight.ToolTipText = "Right justifies the format block in which the current select is located";
		// 
		// tbbJustifyFull
		// 
		this.tbbJustifyFull.ImageIndex = 10;
		this.tbbJustifyFull.Tag = "JustifyFull";
		this.tbbJustifyFull.ToolTipText = "Full justifies the format block in which the current select is located";
		// 
		// tbbJustifyNone
		// 
		this.tbbJustifyNone.ImageIndex = 11;
		this.tbbJustifyNone.Tag = "JustifyNone";
		this.tbbJustifyNone.ToolTipText = "Removes justification from the format block in which the current selection is lo" +
			"cated";
		// 
		// tbbSep3
		// 
		this.tbbSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		// 
		// tbbSelectAll
		// 
		this.tbbSelectAll.ImageIndex = 12;
		this.tbbSelectAll.Tag = "SelectAll";
		this.tbbSelectAll.ToolTipText = "Select All the Text";
		// 
		// tbbSep4
		// 
		this.tbbSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		// 
		// tbbUndo
		// 
		this.tbbUndo.ImageIndex = 13;
		this.tbbUndo.Tag = "Undo";
		this.tbbUndo.ToolTipText = "Undo";
		// 
		// tbbRedo
		// 
		this.tbbRedo.ImageIndex = 14;
		this.tbbRedo.Tag = "Redo";
		this.tbbRedo.ToolTipText = "Redo";
		// 
		// tbbSep5
		// 
		this.tbbSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
		// 
		// tbbCreateLink
		// 
		this.tbbCreateLink.ImageIndex = 15;
		this.tbbCreateLink.Tag = "CreateLink";
		this.tbbCreateLink.ToolTipText = "Inserts Hyperlink";
		// 
		// tbbUnlink
		// 
		this.tbbUnlink.ImageIndex = 16;
		this.tbbUnlink.Tag = "Unlink";
		this.tbbUnlink.ToolTipText = "Removes Hyperlink from Current Selection";
		// 
		// tbbInsertImage
		// 
		this.tbbInsertImage.ImageIndex = 18;
		this.tbbInsertImage.Tag = "InsertImage";
		// 
		// fntMain
		// 
		this.fntMain.ShowApply = true;
		this.fntMain.ShowColor = true;
		// 
		// ofdImage
		// 
		this.ofdImage.Filter = "Bitmap Files|*.bmp|JPG Files|*.jpg|GIF Files|*.gif";
		this.ofdImage.RestoreDirectory = true;
		this.ofdImage.Title = "Select an Image to Insert";
		// 
		// HtmlEditor
		// 
		this.Controls.Add(this.tbMain);
		this.Controls.Add(this.tcMain);
		this.DockPadding.All = 5;
		this.Name = "HtmlEditor";
		this.Size = new System.Drawing.Size(504, 232);
		this.Load += new System.EventHandler(this.HtmlEditor_Load);
		((System.ComponentModel.ISupportInitialize)(this.axMain)).EndInit();
		this.pnlMain.ResumeLayout(false);
		this.tcMain.ResumeLayout(false);
		this.tabPreview.ResumeLayout(false);
		this.tabHtml.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion
	private void HtmlEditor_Load(object sender, System.EventArgs e)
	{}
	/// <summary>
	/// Disables only the text box; the Html View tab can still be opened, and its text is still
	/// written back to Source on return to Preview.
	/// </summary>
	public bool AllowHtmlEdit
	{
		get{return this.txtSource.Enabled;}
		set{this.txtSource.Enabled = value;}
	}
	private void tbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
	{
		mshtml.HTMLDocumentClass doc = (mshtml.HTMLDocumentClass)this.axMain.Document;
		object arg = null;
		string command = e.Button.Tag.ToString();
		// A button with an empty Tag, or any button before a page is loaded, runs nothing.
		if(command.Length > 0 && null != doc)
		{
			if(command.ToLower() == "font")
			{
				DialogResult r = this.fntMain.ShowDialog();
				if(r == DialogResult.OK)
				{
					// set the new font
					doc.execCommand("FontName", false, fntMain.Font.Name);
					// Maps the point size onto HTML font sizes 1 to 7: for example, 11 points
					// falls in the band over 10 up to 12 and gives 3, and 24 points gives 6.
					string size = "1";
					float fontSize = fntMain.Font.Size;
					if(fontSize < 8)
						size = "1";
					else if(fontSize >= 8 && fontSize <= 10)
						size = "2";
					else if(fontSize > 10 && fontSize <= 12)
						size = "3";
					else if(fontSize > 12 && fontSize <= 14)
						size = "4";
					else if(fontSize > 14 && fontSize <= 20)
						size = "5";
					else if(fontSize > 20 && fontSize <= 30)
						size = "6";
					else if(fontSize > 30)
						size = "7";

					doc.execCommand("FontSize", false, size);
					// Italic, Bold and Underline toggle, so each is run only when the queried
					// state, compared as lower-case text, differs from the chosen font.
					object state = doc.queryCommandValue("Italic");
					if(fntMain.Font.Italic && state.ToString().ToLower() == "false")
						doc.execCommand("Italic", false, true);
					else if(!fntMain.Font.Italic && state.ToString().ToLower() == "true")
						doc.execCommand("Italic", false, false);

					state = doc.queryCommandValue("Bold");
					if(fntMain.Font.Bold && state.ToString().ToLower() == "false")
						doc.execCommand("Bold", false, true);
					else if(!fntMain.Font.Bold && state.ToString().ToLower() == "true")
						doc.execCommand("Bold", false, false);

					state = doc.queryCommandValue("Underline");
					if(fntMain.Font.Underline && state.ToString().ToLower() == "false")
						doc.execCommand("Underline", false, true);
					else if(!fntMain.Font.Underline && state.ToString().ToLower() == "true")
						doc.execCommand("Underline", false, false);

					// The color is passed as HTML reads it, by name or as #RRGGBB.
					doc.execCommand("ForeColor", false, ColorTranslator.ToHtml(fntMain.Color));
					
				}
			}
			else if(command.ToLower() == "insertimage")
			{
				DialogResult r = this.ofdImage.ShowDialog();

				if(r == DialogResult.OK)
				{
					doc.execCommand("InsertImage", false, this.ofdImage.FileName);
				}
			}
			else
				doc.execCommand(command,false, arg);
		}
	}

	/// <summary>
	/// Selecting Preview reloads the browser from the text box, so edits made in Html View replace
	/// the design-mode page.
	/// </summary>
	private void tcMain_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		if(this.tcMain.SelectedTab == this.tabPreview)
		{ 
			// going from source to preview
			Source = this.txtSource.Text;
		}
		else if(this.tcMain.SelectedTab == this.tabHtml)
		{
			// going from preview to source
			this.txtSource.Text = Source;
		}
	}
	/// <summary>
	/// Reads the live markup, appends data and assigns the result, so the whole page is rewritten
	/// to the file and reloaded rather than extended in place.
	/// </summary>
	public void AppendText(string data)
	{
		this.Source = this.Source + data;
	}
	public string Source
	{
		get
		{
			mshtml.HTMLDocumentClass doc = (mshtml.HTMLDocumentClass)this.axMain.Document;
			// Returns the markup inside the html element, not the element's own tag; empty before a
			// page is loaded.
			return null == doc ? string.Empty : doc.documentElement.innerHTML;
		}
		set
		{
			try
			{
				mshtml.HTMLDocumentClass doc = null;
				object filename;
				string cachePath = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
				if(!cachePath.EndsWith("\\"))
				{
					cachePath = cachePath + "\\";
				}
				string tempFileName = cachePath + "DT_tempHtml.html";

				// The same fixed file name is reused on every set, so any earlier copy is deleted
				// before the new markup is written.
				if(File.Exists(tempFileName))
				{
					File.Delete(tempFileName);
				}

				using (StreamWriter sw = new StreamWriter(tempFileName))
				{
					sw.Write(value);
				}

				filename = tempFileName;
				object missing= System.Reflection.Missing.Value;
				object flags = "OLECMDEXECOPT_DONTPROMPTUSER";

				doc = (mshtml.HTMLDocumentClass)this.axMain.Document;
				if (null != doc)
				{
					bool fSyncDocToMemoryAlways = false;
					object pfIn = fSyncDocToMemoryAlways;
					object pvaOut = null;
					try
					{
						// Sends a command to the current document through IOleCommandTarget before
						// it is navigated away; a failure here is only shown, and navigation still
						// goes ahead.
						IOleCommandTarget target = (IOleCommandTarget)doc;
						Guid cgid = new Guid("DE4BA900-59CA-11CF-9592-444553540000");//CGID_MSHTML
						target.Exec(ref cgid, 2342, 0, ref pfIn, ref pvaOut);
					}
					catch(Exception ee)
					{
						MessageBox.Show(ee.Message);
					}
				}
				// Navigation is asynchronous: design mode is set on the new page in
				// axMain_DocumentComplete.
				this.axMain.Navigate2 (ref filename, ref flags, ref missing, ref missing, ref missing);
			}
			catch(Exception ee)
			{
				// A failure writing the file or starting navigation is shown in a message box, and
				// the page already loaded stays as it was.
				MessageBox.Show(ee.Message);
			}
		}
	}
	/// <summary>
	/// Runs after each completed load, including every navigation started by Source; setting
	/// designMode to On makes that page editable.
	/// </summary>
	private void axMain_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
	{
		mshtml.HTMLDocumentClass doc = (mshtml.HTMLDocumentClass)this.axMain.Document;
		doc.designMode="On";
	}
}
}
