using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 树形查询列表窗口:左边分类树,右边查询结果表格
	/// </summary>
	public class FrmTreeQueryList : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.TreeView treeView1;
		protected C1.Win.C1FlexGrid.C1FlexGrid gridQuery1;
		protected System.Windows.Forms.ToolBar toolBarBase;
		protected System.Windows.Forms.ImageList imageListBase;
		protected System.Windows.Forms.Label TitleBar;
		/// <summary>表格的查询条件</summary>
		protected System.Data.DataTable QueryCondition;
		/// <summary>表格当前行的主键条件</summary>
		protected System.Data.DataTable BrowseRowQueryCondition;
		/// <summary>表格显示的查询结果</summary>
		protected System.Data.DataTable QueryReturnTable;

		public FrmTreeQueryList()
		{
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.gridQuery1 = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.toolBarBase = new System.Windows.Forms.ToolBar();
			this.imageListBase = new System.Windows.Forms.ImageList();
			this.TitleBar = new System.Windows.Forms.Label();
			this.QueryCondition = CommonFunction.NewQueryCondition();
			this.BrowseRowQueryCondition = CommonFunction.NewQueryCondition();
			this.QueryReturnTable = new System.Data.DataTable("MainTable");
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView1.HideSelection = false;
			this.gridQuery1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.ShowToolTips = true;
			this.TitleBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.TitleBar.Font = new System.Drawing.Font(this.Font.FontFamily, 16F, System.Drawing.FontStyle.Bold);
			this.TitleBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.gridQuery1, this.treeView1, this.TitleBar, this.toolBarBase});
			this.KeyPreview = true;
		}
		#endregion

		#region 属性
		/// <summary>树的查询操作代码</summary>
		public string ServerQuerySortOperationObjectCode { get; set; }
		/// <summary>表格的查询操作代码</summary>
		public string ServerQueryOperationObjectCode { get; set; }
		/// <summary>删除的操作代码</summary>
		public string ServerDelOperationObjectCode { get; set; }
		/// <summary>树节点的代码列</summary>
		public string TreeCodeFieldCode { get; set; }
		/// <summary>树节点的名称列</summary>
		public string TreeNameFieldCode { get; set; }
		/// <summary>树根的名称</summary>
		public string TreeRootName { get; set; }
		/// <summary>表格行的主键列</summary>
		public string BrowseQueryConditionColmnsCode { get; set; }
		/// <summary>表格行的第二主键列</summary>
		public string BrowseQueryConditionComColmnsCode { get; set; }
		/// <summary>表格列的样式代码</summary>
		public string InputControlsStylesCode { get; set; }
		/// <summary>树与表格相连的列</summary>
		public string TreeGridConnectCode { get; set; }
		/// <summary>显示状态说明</summary>
		public bool StateExplain { get; set; }
		#endregion

		/// <summary>
		/// 按样式生成表格的列,再引发Load事件
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			foreach (XmlElement tField in CommonFunction.GetInputControlsStyles(this.InputControlsStylesCode))
				this.QueryReturnTable.Columns.Add(tField.GetAttribute("Code")).Caption = tField.GetAttribute("Caption");
			this.QueryReturnTable.PrimaryKey = new DataColumn[] {this.QueryReturnTable.Columns[this.BrowseQueryConditionColmnsCode], this.QueryReturnTable.Columns[this.BrowseQueryConditionComColmnsCode]};
			this.gridQuery1.DataSource = this.QueryReturnTable;
			foreach (DataColumn tColumn in this.QueryReturnTable.Columns)
				this.gridQuery1.Cols[tColumn.ColumnName].HeaderText = tColumn.Caption;
			base.OnLoad(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			this.TitleBar.Text = this.Text;
			base.OnTextChanged(e);
		}

		/// <summary>
		/// F1:显示帮助
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode != Keys.F1) return;
			string tHelp = "";
			foreach (ToolBarButton tButton in this.toolBarBase.Buttons)
				if (tButton.Visible && tButton.Style != ToolBarButtonStyle.Separator) tHelp += tButton.Text + "：" + tButton.ToolTipText + "\n";
			MessageWindow.Show(tHelp, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// 从服务器重建分类树,选中树根
		/// </summary>
		public void QuerySortOperation()
		{
			DataSet tOutDataSet;
			if (!CommonFunction.Execute(this.ServerQuerySortOperationObjectCode, null, out tOutDataSet)) return;
			this.treeView1.Nodes.Clear();
			TreeNode tRoot = this.treeView1.Nodes.Add(this.TreeRootName);
			foreach (DataRow trow in tOutDataSet.Tables["MainTable"].Rows)
				tRoot.Nodes.Add(trow[this.TreeNameFieldCode] + "(" + trow[this.TreeCodeFieldCode] + ")").Tag = trow[this.TreeCodeFieldCode].ToString();
			tRoot.Expand();
			this.treeView1.SelectedNode = tRoot;
		}

		/// <summary>
		/// 按查询条件重新填充表格
		/// </summary>
		public void QueryOperation()
		{
			DataSet tOutDataSet;
			if (!CommonFunction.Execute(this.ServerQueryOperationObjectCode, this.QueryCondition, out tOutDataSet)) return;
			this.QueryReturnTable.Clear();
			this.QueryReturnTable.Merge(tOutDataSet.Tables["MainTable"]);
		}

		/// <summary>
		/// 取表格当前行的主键作为条件
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			this.BrowseRowQueryCondition.Clear();
			foreach (string tCode in new string[] {this.BrowseQueryConditionColmnsCode, this.BrowseQueryConditionComColmnsCode})
				this.BrowseRowQueryCondition.Rows.Add(tCode, this.gridQuery1.CurrentRow.Cells[tCode].Value);
		}

		/// <summary>
		/// 确认后删除表格当前行
		/// </summary>
		public void DeleteOperation()
		{
			if (this.gridQuery1.Row == this.gridQuery1.Rows.Fixed - 1) return;
			if (MessageWindow.Show("确定删除当前记录吗？", StaticVariable.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			this.UpdateBrowseRowQueryCondition();
			DataSet tOutDataSet;
			if (CommonFunction.Execute(this.ServerDelOperationObjectCode, this.BrowseRowQueryCondition, out tOutDataSet))
				this.QueryReturnTable.Rows.Remove(((DataRowView)this.gridQuery1.CurrentRow.DataBoundItem).Row);
		}
	}
}
