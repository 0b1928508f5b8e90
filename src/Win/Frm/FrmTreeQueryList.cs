/*
 * List window with a category tree on the left and a read-only result grid on the right, both
 * filled from server operations whose codes are set as properties. OnLoad builds the grid's
 * columns and two-column primary key from a style group. QuerySortOperation rebuilds the tree,
 * QueryOperation refills the grid from QueryCondition, and DeleteOperation removes the current row
 * on the server and then locally. A failed call leaves the tree or grid as it was.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 树形查询列表窗口:左边分类树,右边查询结果表格
	/// </summary>
	public class FrmTreeQueryList : Form
	{
		protected TreeView treeView1;
		protected C1.Win.C1FlexGrid.C1FlexGrid gridQuery1;
		protected ToolBar toolBarBase;
		protected ImageList imageListBase;
		protected Label TitleBar;
		/// <summary>表格的查询条件</summary>
		protected DataTable QueryCondition;
		/// <summary>表格当前行的主键条件</summary>
		protected DataTable BrowseRowQueryCondition;
		/// <summary>表格显示的查询结果</summary>
		protected DataTable QueryReturnTable;

		public FrmTreeQueryList()
		{
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// Docking is laid out from the last control in the collection, so the toolbar and title
		/// take the top, the tree takes the left, and the grid, added first, fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeView1 = new TreeView();
			this.gridQuery1 = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.toolBarBase = new ToolBar();
			this.imageListBase = new ImageList();
			this.TitleBar = new Label();
			this.QueryCondition = CommonFunction.NewQueryCondition();
			this.BrowseRowQueryCondition = CommonFunction.NewQueryCondition();
			this.QueryReturnTable = new DataTable("MainTable");
			this.treeView1.Dock = DockStyle.Left;
			this.gridQuery1.Dock = DockStyle.Fill;
			this.toolBarBase.ImageList = this.imageListBase;
			this.toolBarBase.ShowToolTips = true;
			this.TitleBar.Dock = DockStyle.Top;
			this.TitleBar.Font = new Font(this.Font.FontFamily, 16F, FontStyle.Bold);
			this.TitleBar.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.AddRange(new Control[] {this.gridQuery1, this.treeView1, this.TitleBar, this.toolBarBase});
			this.KeyPreview = true;
		}
		#endregion

		#region 设计器设置的属性:服务器操作代码,树节点的代码与名称列,表格行的两个主键列,表格列的样式代码
		public string ServerQuerySortOperationObjectCode { get; set; }
		public string ServerQueryOperationObjectCode { get; set; }
		public string ServerDelOperationObjectCode { get; set; }
		public string TreeCodeFieldCode { get; set; }
		public string TreeNameFieldCode { get; set; }
		public string TreeRootName { get; set; }
		public string BrowseQueryConditionColmnsCode { get; set; }
		public string BrowseQueryConditionComColmnsCode { get; set; }
		public string InputControlsStylesCode { get; set; }
		public string TreeGridConnectCode { get; set; }
		public bool StateExplain { get; set; }
		#endregion

		/// <summary>
		/// 按样式生成表格的列,再引发Load事件
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			foreach (XmlElement tField in CommonFunction.GetInputControlsStyles(this.InputControlsStylesCode))
				this.QueryReturnTable.Columns.Add(tField.GetAttribute("Code")).Caption = tField.GetAttribute("Caption");
			// The key lets merges match saved or refreshed rows instead of adding duplicates, and
			// it rejects duplicate key pairs.
			this.QueryReturnTable.PrimaryKey = new DataColumn[] {this.QueryReturnTable.Columns[this.BrowseQueryConditionColmnsCode], this.QueryReturnTable.Columns[this.BrowseQueryConditionComColmnsCode]};
			this.gridQuery1.DataSource = this.QueryReturnTable;
			// Grid columns are bound by column name, so the captions from the styles become the
			// headers.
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
			// Base first so KeyDown handlers still run; only F1 is handled here.
			base.OnKeyDown(e);
			if (e.KeyCode != Keys.F1) return;
			string tHelp = "";
			// Each visible button adds a line such as 新增：新增一条记录(F5), and separators are skipped.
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
			// The sort query takes no condition.
			if (!CommonFunction.Execute(this.ServerQuerySortOperationObjectCode, null, out tOutDataSet)) return;
			this.treeView1.Nodes.Clear();
			TreeNode tRoot = this.treeView1.Nodes.Add(this.TreeRootName);
			// Each row becomes a child shown as Name(Code), such as 一号磅(01), with the code string
			// kept in Tag.
			foreach (DataRow trow in tOutDataSet.Tables["MainTable"].Rows)
				tRoot.Nodes.Add(trow[this.TreeNameFieldCode] + "(" + trow[this.TreeCodeFieldCode] + ")").Tag = trow[this.TreeCodeFieldCode].ToString();
			tRoot.Expand();
			// Setting SelectedNode raises AfterSelect if the selection changes.
			this.treeView1.SelectedNode = tRoot;
		}

		/// <summary>
		/// 按查询条件重新填充表格
		/// </summary>
		public void QueryOperation()
		{
			DataSet tOutDataSet;
			if (!CommonFunction.Execute(this.ServerQueryOperationObjectCode, this.QueryCondition, out tOutDataSet)) return;
			// Clear drops the rows but keeps the columns and key, and Merge then adds any result
			// column the table lacks.
			this.QueryReturnTable.Clear();
			this.QueryReturnTable.Merge(tOutDataSet.Tables["MainTable"]);
		}

		/// <summary>
		/// 取表格当前行的主键作为条件
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			this.BrowseRowQueryCondition.Clear();
			// Same two-row shape as the edit form's QueryCondition, key column first; a current
			// grid row is needed.
			foreach (string tCode in new string[] {this.BrowseQueryConditionColmnsCode, this.BrowseQueryConditionComColmnsCode})
				this.BrowseRowQueryCondition.Rows.Add(tCode, this.gridQuery1.CurrentRow.Cells[tCode].Value);
		}

		/// <summary>
		/// 确认后删除表格当前行
		/// </summary>
		public void DeleteOperation()
		{
			// Row counts the fixed header rows, so a value below Rows.Fixed means no data row is
			// current.
			if (this.gridQuery1.Row < this.gridQuery1.Rows.Fixed) return;
			if (MessageWindow.Show("确定删除当前记录吗？", StaticVariable.MessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
			this.UpdateBrowseRowQueryCondition();
			DataSet tOutDataSet;
			// The local row goes only after the server succeeds. Removing the bound DataRow rather
			// than the grid row keeps the table and grid in step.
			if (CommonFunction.Execute(this.ServerDelOperationObjectCode, this.BrowseRowQueryCondition, out tOutDataSet))
				this.QueryReturnTable.Rows.Remove(((DataRowView)this.gridQuery1.CurrentRow.DataBoundItem).Row);
		}
	}
}
