/*
 * Lists scale-user assignments with scales as a tree and their users in a grid. Loading and
 * Refresh run QuerySortOperation, and selecting a node remembers that scale and reloads the grid
 * with a "Sort" condition holding the node tag. Toolbar buttons and shortcut keys first pass
 * SecurityOperation. They then open JL_ScaleUserEdit modally in mode 0 for add or copy, 1 for
 * update and 2 for browse, passing QueryReturnTable so saves made in the dialog appear in this
 * grid. Delete goes through DeleteOperation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.UserControl;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.Frm;

namespace ZENLEREX.Client.JL
{
	public class JL_ScaleUserList : ZENLEREX.Win.Frm.FrmTreeQueryList
	{
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton BrowseButton;
		/// <summary>
		/// Null while the root or any node without a Tag is selected, and AddRowOperation refuses
		/// to add in that state.
		/// </summary>
		private string myScaleCode;
		private string myScaleName;


		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public JL_ScaleUserList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JL_ScaleUserList));
			this.CopyButton = new System.Windows.Forms.ToolBarButton();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.BrowseButton = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			// 
			// treeView1
			// 
			this.treeView1.ItemHeight = 16;
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(220, 169);
			this.treeView1.TabIndex = 1;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 1;
			this.gridQuery1.Size = new System.Drawing.Size(232, 169);
			this.gridQuery1.TabIndex = 0;
			this.gridQuery1.DoubleClick += new System.EventHandler(this.gridQuery1_DoubleClick);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						   this.BrowseButton,
																						   this.CopyButton,
																						   this.AddButton,
																						   this.UpdateButton,
																						   this.DelButton,
																						   this.toolBarButton5,
																						   this.RefreshButton,
																						   this.toolBarButton4,
																						   this.SysHelpButton,
																						   this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1232, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			this.TitleBar.Size = new System.Drawing.Size(456, 62);
			// 
			// CopyButton
			// 
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag = "CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录(Ctrl+C)";
			this.CopyButton.Visible = false;
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一条记录(F5)";
			// 
			// UpdateButton
			// 
			this.UpdateButton.ImageIndex = 4;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			this.UpdateButton.ToolTipText = "修改当前记录内容(F3)";
			this.UpdateButton.Visible = false;
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 5;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";
			this.RefreshButton.ToolTipText = "刷新当前表格内容";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// SysHelpButton
			// 
			this.SysHelpButton.ImageIndex = 9;
			this.SysHelpButton.Tag = "SysHelpButton";
			this.SysHelpButton.Text = "帮助";
			this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
			// 
			// ExitButton
			// 
			this.ExitButton.ImageIndex = 10;
			this.ExitButton.Tag = "ExitButton";
			this.ExitButton.Text = "退出";
			// 
			// BrowseButton
			// 
			this.BrowseButton.ImageIndex = 6;
			this.BrowseButton.Tag = "BrowseButton";
			this.BrowseButton.Text = "浏览";
			this.BrowseButton.ToolTipText = "浏览当前记录详细内容";
			// 
			// JL_ScaleUserList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "ScaleCode";
			this.BrowseQueryConditionComColmnsCode = "UserCode";
			this.ClientSize = new System.Drawing.Size(456, 273);
			this.InputControlsStylesCode = "JL_ScaleUserList";
			this.Name = "JL_ScaleUserList";
			this.ServerDelOperationObjectCode = "JL_ScaleUser_Delete";
			this.ServerQueryOperationObjectCode = "JL_ScaleUser_QuerySortCondition";
			this.ServerQuerySortOperationObjectCode = "JL_ScaleUser_QueryScaleCode";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.StateExplain = false;
			this.TreeCodeFieldCode = "ScaleCode";
			this.TreeGridConnectCode = "ScaleCode";
			this.TreeNameFieldCode = "ScaleName";
			this.TreeRootName = "磅秤";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.JL_ScaleUserList_KeyDown);
			this.Load += new System.EventHandler(this.JL_ScaleUserList_Load);
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();

		}
		#endregion
		
		/// <summary>
		/// 新增记录
		/// </summary>
		private void AddRowOperation()
		{
			//新增操作
			if (this.myScaleCode == null)
			{
				// An add needs a scale chosen in the tree, because the new record takes its scale
				// code and name from these fields.
				ZENLEREX.Win.Common.MessageWindow.Show("请选中磅秤再新增！",ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			JL_ScaleUserEdit tfrmtemp = new JL_ScaleUserEdit();
            tfrmtemp.QueryData = this.QueryReturnTable;
            tfrmtemp.OperationState = 0;
			tfrmtemp.myScaleCode = this.myScaleCode;
			tfrmtemp.myScaleName = this.myScaleName;
            tfrmtemp.ShowDialog();
    
	
		}

		/// <summary>
		/// 浏览|编辑
		/// </summary>
		private void  BrowseRowOperation(int OperationState,bool Copy)
		{
			// Returns when no data row is selected. For example, with one fixed row, Rows.Count 1
			// means the grid is empty and Row 0 is the header.
			if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1) return;
			// Refreshes BrowseRowQueryCondition from the current row; the dialog uses it as the
			// condition for its one-record query.
			this.UpdateBrowseRowQueryCondition();

				JL_ScaleUserEdit tfrmtemp = new JL_ScaleUserEdit();
                tfrmtemp.Copy = Copy;
				tfrmtemp.QueryCondition = this.BrowseRowQueryCondition; 
				tfrmtemp.OperationState = OperationState;
                tfrmtemp.QueryData = this.QueryReturnTable;
                tfrmtemp.ShowDialog();
    
	
	
		}

		/// <summary>
		/// 删除
		/// </summary>
		private void DeleteButtonOperation()
		{
			//删除操作
			this.DeleteOperation();
		}

		private void JL_ScaleUserList_Load(object sender, System.EventArgs e)
		{
			this.QuerySortOperation();
		}


		private void gridQuery1_DoubleClick(object sender, System.EventArgs e)
		{
			this.BrowseRowOperation(2,false);		
		}

		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separators have no Tag. For every other button the Tag string is both the permission
			// key and the switch key.
			if (e.Button.Tag == null) return;
			if (!this.SecurityOperation(sender,e.Button.Tag.ToString())) return;
			switch (e.Button.Tag.ToString())
			{
				case "CopyButton":
					this.BrowseRowOperation(0,true);
					break;
				case "AddButton":
					this.AddRowOperation();		
					break;
				case "UpdateButton":
					this.BrowseRowOperation(1,false);
					break;
				case "BrowseButton":
					this.BrowseRowOperation(2,false);
					break;
				case "DelButton":
					this.DeleteButtonOperation();
					break;
				case "RefreshButton":
					this.QuerySortOperation();
					break;
				case "SysHelpButton":
					// The KeyDown F1 case does nothing itself.
					SendKeys.Send("{F1}");
					break;
				case "ExitButton":		
					this.Close();
					break;
			}	
		}

		private void JL_ScaleUserList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.F5:
					// Only Enabled is checked, not Visible, so F3 and Ctrl+C still run update and
					// copy even though the designer hides those buttons, unless something disables
					// them.
					if (this.AddButton.Enabled)
					{
						if (!this.SecurityOperation(sender,this.AddButton.Tag.ToString())) return;
						this.AddRowOperation();
					}
					break;
				case Keys.F3:			
					if (this.UpdateButton.Enabled)
					{
						if (!this.SecurityOperation(sender,this.UpdateButton.Tag.ToString())) return;
						this.BrowseRowOperation(1,false);
					}
					break;
				case Keys.C:			
					if ((Control.ModifierKeys & Keys.Control) == Keys.Control && this.CopyButton.Enabled)
					{
						if (!this.SecurityOperation(sender,this.CopyButton.Tag.ToString())) return;
						this.BrowseRowOperation(0,true);
					}
					break;
				case Keys.F1:
					break;
			}
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node.Tag != null) 
			{
			   this.gridQuery1.Cols["ScaleCode"].Visible = false;
				this.gridQuery1.Cols["ScaleName"].Visible = false;
				
                this.myScaleCode = e.Node.Tag.ToString();
				// Strips "(code)" from the node text using the trimmed tag. For example, Tag "A1"
				// with Text "Gate A1(A1)" gives "Gate A1".
				this.myScaleName = e.Node.Text.Replace("(" + e.Node.Tag.ToString().Trim() + ")","");
			}
			else
			{
                this.gridQuery1.Cols["ScaleCode"].Visible = true;
				 this.gridQuery1.Cols["ScaleName"].Visible = true;
				 this.myScaleCode = null;
				 this.myScaleName = null;
			}

            // The condition is rebuilt with a single "Sort" row whose Value is the node tag, or
            // null for the root, before QueryOperation reloads the grid.
            this.QueryCondition.Clear();
			System.Data.DataRow trow = this.QueryCondition.NewRow();
			trow["Name"] = "Sort";
			trow["Value"] = e.Node.Tag;
			this.QueryCondition.Rows.Add(trow);
			this.QueryOperation();

		  
		}

        /// <summary>
        /// An empty key passes. Copy and Add always require the "JL_ScaleUser_Edit" right. Update
        /// and Delete skip the check when no data row is selected, and any other key passes.
        /// </summary>
        private bool SecurityOperation(object sender,string KeyString)
        {
            if (KeyString.Trim() == "") return true;
            string tRight = "JL_ScaleUser_Edit";
            switch (KeyString)
            {
                case "CopyButton":
                    return CommonFunction.Security(tRight);
                case "AddButton":
                    return CommonFunction.Security(tRight);
                case "UpdateButton":
                    if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1) return true;
                    return CommonFunction.Security(tRight);
                case "DelButton":
                    if (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed || this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1) return true;
                    return CommonFunction.Security(tRight);
                default:
                    break;
            }
            return true;
        }
	}
}
