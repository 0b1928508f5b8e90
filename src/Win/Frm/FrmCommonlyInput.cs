/*
 * Edit form whose inputs are built at load time from a named style group; it adds, modifies or
 * browses one record according to OperationState. Callers set the style code, key codes and state
 * before showing it. They then use the validity, get-data and browse-data methods to move values
 * between the inputs and the data sets sent to the server. The two key inputs feed QueryCondition.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 通用输入窗口:新增、修改、浏览一条记录
	/// </summary>
	public class FrmCommonlyInput : Form
	{
		protected Button SaveButton;
		protected Button CancelOperationButton;

		public FrmCommonlyInput()
		{
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.SaveButton = new Button();
			this.CancelOperationButton = new Button();
			this.SaveButton.Text = "保存";
			this.CancelOperationButton.Text = "取消";
			this.Controls.AddRange(new Control[] {this.SaveButton, this.CancelOperationButton});
			this.StartPosition = FormStartPosition.CenterParent;
		}
		#endregion

		#region 属性:输入控件的样式代码,两个主键输入控件,服务器操作代码
		public string InputControlsStylesCode { get; set; }
		public string QueryConditionObjectCode { get; set; }
		public string QueryConditionComObjectCode { get; set; }
		public string ServerInsertOperationObjectCode { get; set; }
		public string ServerUpdateOperationObjectCode { get; set; }
		public string ServerQueryOperationObjectCode { get; set; }
		/// <summary>列表窗口的数据,保存后的记录并入其中</summary>
		public DataTable QueryData { get; set; }
		/// <summary>0 新增,1 修改,2 浏览</summary>
		public int OperationState { get; set; }
		/// <summary>复制当前记录来新增</summary>
		public bool Copy { get; set; }
		/// <summary>
		/// Each form gets its own empty condition table.
		/// </summary>
		public DataTable QueryCondition { get; set; } = CommonFunction.NewQueryCondition();
		/// <summary>数据集中数据表的名称</summary>
		public string MainTableName { get; set; } = "MainTable";
		/// <summary>是否允许保存</summary>
		public bool IsAllowOperation
		{
			get { return this.SaveButton.Enabled; }
			set { this.SaveButton.Enabled = value; }
		}
		#endregion

		/// <summary>
		/// 按样式生成输入控件,再引发Load事件
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// Inputs stack from y=8 in 28-pixel steps. With three fields they sit at 8, 36 and 64,
			// and tTop ends at 92, where the buttons go.
			int tTop = 8;
			foreach (XmlElement tField in CommonFunction.GetInputControlsStyles(this.InputControlsStylesCode))
			{
				MyInputText tInput = new MyInputText();
				tInput.Name = tField.GetAttribute("Code");
				tInput.Caption = tField.GetAttribute("Caption");
				// Browsing locks every input, modifying locks only the two key inputs, and a style
				// can lock a field in any state.
				tInput.ReadOnly = tField.GetAttribute("ReadOnly") == "true" || this.OperationState == 2 || (this.OperationState == 1 && (tInput.Name == this.QueryConditionObjectCode || tInput.Name == this.QueryConditionComObjectCode));
				tInput.Required = tField.GetAttribute("Required") == "true";
				tInput.Location = new Point(8, tTop);
				this.Controls.Add(tInput);
				tTop += 28;
			}
			this.SaveButton.Location = new Point(this.ClientSize.Width - 168, tTop);
			this.CancelOperationButton.Location = new Point(this.ClientSize.Width - 84, tTop);
			// The height only grows, so that the buttons plus 32 pixels fit.
			this.ClientSize = new Size(this.ClientSize.Width, Math.Max(this.ClientSize.Height, tTop + 32));
			this.IsAllowOperation = this.OperationState != 2;
			// Called last so Load handlers find the generated inputs and can still change the save
			// state.
			base.OnLoad(e);
		}

		/// <summary>
		/// 按名称找输入控件
		/// </summary>
		public Control FindControl(string Name)
		{
			// Searches direct children only and gives null when no control has that name.
			return this.Controls[Name];
		}

		/// <summary>
		/// 检查必须输入的内容,空的提示并给焦点
		/// </summary>
		public bool CommonlyInputDataValidity()
		{
			foreach (MyInputText tInput in this.Controls.OfType<MyInputText>())
			{
				// Whitespace-only text counts as empty, and the first empty required input in
				// style order stops the check.
				if (tInput.Required && tInput.TextBoxText.Trim() == "")
				{
					MessageWindow.Show(tInput.Caption + "不能为空！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					tInput.Focus();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 把输入的内容作为一行加入数据集
		/// </summary>
		public void CommonlyInputGetData(DataSet DataSet)
		{
			// Taken once as an array so column order and value order match.
			MyInputText[] tInputs = this.Controls.OfType<MyInputText>().ToArray();
			// Adding a second table with the same name to one data set throws, so call this once
			// per data set.
			DataTable tTable = DataSet.Tables.Add(this.MainTableName);
			foreach (MyInputText tInput in tInputs) tTable.Columns.Add(tInput.Name);
			tTable.Rows.Add(tInputs.Select(tInput => tInput.TextBoxText.Trim()).ToArray());
		}

		/// <summary>
		/// 用数据集第一行填充输入控件
		/// </summary>
		public void CommonlyInputBrowseData(DataSet DataSet)
		{
			// Needs at least one row and a column for every input name.
			DataRow trow = DataSet.Tables[this.MainTableName].Rows[0];
			foreach (MyInputText tInput in this.Controls.OfType<MyInputText>())
				tInput.TextBoxText = trow[tInput.Name].ToString();
		}

		/// <summary>
		/// 用主键输入控件的内容更新查询条件
		/// </summary>
		public void UpdateQueryCondition()
		{
			this.QueryCondition.Clear();
			// Key input first, then the second key; each must be a MyInputText on this form.
			foreach (string tCode in new string[] {this.QueryConditionObjectCode, this.QueryConditionComObjectCode})
				this.QueryCondition.Rows.Add(tCode, ((MyInputText)this.FindControl(tCode)).TextBoxText.Trim());
		}

		/// <summary>
		/// 保存后的记录并入列表窗口的数据
		/// </summary>
		public void UpdateQueryData(DataTable Table)
		{
			// When QueryData has a primary key, Merge updates rows whose key matches; otherwise it
			// appends them.
			this.QueryData.Merge(Table);
		}
	}
}
