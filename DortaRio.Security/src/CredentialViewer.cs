/*
 * Shows a security credential XML document as a tree inside a Windows Forms user control. Populate
 * parses the document element into a SecurityCredential, then walks its users, each user's
 * domains, and each domain's roles and controls, creating one tree node per item. Most nodes carry
 * the object they show in their Tag, so callers reading CredentialsTree can get from a selected
 * node back to its data. Node images come from the resource-loaded ilTree list, picked by the
 * fixed indexes held in the icon fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace DortaRio.Security
{
	/// <summary>
	/// Summary description for CredentialViewer.
	/// </summary>
  public class CredentialViewer : System.Windows.Forms.UserControl
  {
    #region Instance member area

    private System.Windows.Forms.ImageList ilTree;
    private System.Windows.Forms.TreeView tvCredential;
    private System.ComponentModel.IContainer components;

    private SecurityCredential _Credential = null;

    /// <summary>
    /// Each icon field is a position in the ilTree image strip loaded from resources, so the images
    /// there must stay in this order or nodes show the wrong picture.
    /// </summary>
    private readonly int _IconUsers = 0;
    private readonly int _IconUser = 1; 
    private readonly int _IconDomains = 2;
    private readonly int _IconDomain = 3; 
    private readonly int _IconRoles =  4;
    private readonly int _IconRole = 5;
    private readonly int _IconControls = 6;
    private readonly int _IconControl = 7;
    private readonly int _IconCredential = 8;
    private readonly int _IconSetting = 9;

    #endregion

		public CredentialViewer()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing components also disposes ilTree, because ilTree was created inside that
			// container.
			if( disposing )
				if(components != null)
					components.Dispose();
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CredentialViewer));
      this.ilTree = new System.Windows.Forms.ImageList(this.components);
      this.tvCredential = new System.Windows.Forms.TreeView();
      this.SuspendLayout();
      // 
      // ilTree
      // 
      this.ilTree.ImageSize = new System.Drawing.Size(16, 16);
      this.ilTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTree.ImageStream")));
      this.ilTree.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // tvCredential
      // 
      this.tvCredential.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.tvCredential.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(64)), ((System.Byte)(64)));
      this.tvCredential.FullRowSelect = true;
      this.tvCredential.HideSelection = false;
      this.tvCredential.ImageList = this.ilTree;
      this.tvCredential.Location = new System.Drawing.Point(4, 4);
      this.tvCredential.Name = "tvCredential";
      this.tvCredential.Size = new System.Drawing.Size(376, 280);
      this.tvCredential.TabIndex = 6;
      // 
      // CredentialViewer
      // 
      this.Controls.Add(this.tvCredential);
      this.Name = "CredentialViewer";
      this.Size = new System.Drawing.Size(384, 288);
      this.ResumeLayout(false);

    }
		#endregion

    #region Member Methods

    /// <summary>
    /// Each call replaces _Credential but adds another root to the tree without removing earlier
    /// ones. For example, a document with two user records gives rootName, then Users, then two
    /// user nodes, each with its own Domains branch.
    /// </summary>
    public void Populate(XmlDocument doc, string rootName )
    {
      _Credential = new SecurityCredential(doc.DocumentElement);

      TreeNode root = new TreeNode(rootName, _IconCredential, _IconCredential);
      TreeNode users = new TreeNode("Users", _IconUsers, _IconUsers);
      
      PopulateUserRecords( _Credential.UserSecurityRecords, users );

      root.Tag = _Credential;
      users.Tag = _Credential.UserSecurityRecords;

      root.Nodes.Add( users );
      tvCredential.Nodes.Add( root );
    }

    #endregion
    #region Member Properties
    public SecurityCredential CredentialReference
    {
      get{ return _Credential; }
    }

    public TreeView CredentialsTree
    {
      get{ return tvCredential; }
    }

    #endregion

    #region Private Methods
    private void PopulateUserRecords( UserSecurityRecordCollection colUsers, System.Windows.Forms.TreeNode parent )
    {
      TreeNode tnUser;
      TreeNode tnDomains;
       
      // Each user's Domains branch is filled before it is attached, so the user node is complete
      // by the time it is added to parent.
      foreach( UserSecurityRecord record in colUsers )
      {
        tnUser = new TreeNode( record.UserName, _IconUser, _IconUser );
        tnDomains = new TreeNode( "Domains", _IconDomains,_IconDomains );
        PopulateDomainRecords( record.SecurityDomains, tnDomains );
        tnUser.Tag = record;
        tnDomains.Tag = record.SecurityDomains;
        tnUser.Nodes.Add( tnDomains );
        parent.Nodes.Add( tnUser );
      }
    }
    private void PopulateDomainRecords( SecurityDomainCollection colDomains, System.Windows.Forms.TreeNode parent )
    {
      TreeNode tnDomain;
      TreeNode tnRoles;
      TreeNode tnCtrls;

      foreach( SecurityDomain domain in colDomains )
      {
        tnDomain = new TreeNode( domain.DomainName, _IconDomain, _IconDomain );
        tnRoles = new TreeNode("Roles", _IconRoles, _IconRoles);
        tnCtrls = new TreeNode("Controls", _IconControls, _IconControls );

        PopulateRoles(domain.Roles , tnRoles);
        PopulateControls( domain.SecurityControls, tnCtrls);

        tnDomain.Tag = domain;
        tnRoles.Tag = domain.Roles;
        tnCtrls.Tag = domain.SecurityControls;
      
        tnDomain.Nodes.Add( tnRoles );
        tnDomain.Nodes.Add( tnCtrls );
        parent.Nodes.Add( tnDomain );
      }
    }
    private void PopulateRoles( SecurityRoleCollection colRoles, System.Windows.Forms.TreeNode parent )
    {
      TreeNode tnRole;

      // Unlike the other levels, role nodes get no Tag, so code that reads Tag on a selected role
      // node gets null.
      foreach( SecurityRole role in colRoles )
      {
        tnRole = new TreeNode( role.RoleName, _IconRole, _IconRole );
        parent.Nodes.Add( tnRole );
      }
    }

    private void PopulateControls( SecurityControlCollection colControls, System.Windows.Forms.TreeNode parent )
    {
      TreeNode tnCtrl;
      TreeNode tnSetting;

        foreach( SecurityControl ctrl in colControls )
        {
          tnCtrl = new TreeNode( ctrl.ControlName, _IconControl, _IconControl );
          // The access string becomes the text of a single child under each control, and that
          // child's Tag holds the same string.
          tnSetting = new TreeNode( ctrl.Access, _IconSetting , _IconSetting );

          tnCtrl.Tag = ctrl;
          tnSetting .Tag = ctrl.Access;

          tnCtrl.Nodes.Add( tnSetting ); 
          parent.Nodes.Add( tnCtrl );
        }
    }
    #endregion
	}
}
