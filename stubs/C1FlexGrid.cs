// 替身:ComponentOne 的 C1FlexGrid 表格(无处可得),以 DataGridView 实现代码调用的成员。
// 行号含固定的表头行:Rows.Fixed 为 1,Rows.Count 含表头,Row 为当前行号(无当前数据行时为 Rows.Fixed - 1)。
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
	/// <summary>
	/// 只读表格
	/// </summary>
	public class C1FlexGrid : DataGridView
	{
		public C1FlexGrid()
		{
			this.Rows = new RowCollection(this);
			this.ReadOnly = true;
			this.AllowUserToAddRows = false;
		}

		/// <summary>行集合</summary>
		public new RowCollection Rows { get; private set; }

		/// <summary>列集合,按列名取列</summary>
		public DataGridViewColumnCollection Cols
		{
			get { return this.Columns; }
		}

		/// <summary>当前行号</summary>
		public int Row
		{
			get { return this.CurrentCellAddress.Y + this.Rows.Fixed; }
		}

		/// <summary>
		/// 行集合:行数含固定行
		/// </summary>
		public class RowCollection
		{
			private C1FlexGrid myGrid;

			public RowCollection(C1FlexGrid Grid)
			{
				this.myGrid = Grid;
			}

			/// <summary>固定行数</summary>
			public int Fixed
			{
				// Always 1 in this stub, while in C1FlexGrid the fixed row count can be set.
				get { return 1; }
			}

			/// <summary>行数,设置它只用于未绑定数据的表格</summary>
			public int Count
			{
				get { return this.myGrid.RowCount + this.Fixed; }
				set { this.myGrid.RowCount = value - this.Fixed; }
			}
		}
	}
}
