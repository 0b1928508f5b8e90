using System;
using System.Data;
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
	public class FrmCommonlyInput : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Button SaveButton;
		protected System.Windows.Forms.Button CancelOperationButton;

		public FrmCommonlyInput()
		{
			InitializeComponent();
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.SaveButton = new System.Windows.Forms.Button();
			this.CancelOperationButton = new System.Windows.Forms.Button();
			this.SaveButton.Text = "保存";
			this.CancelOperationButton.Text = "取消";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.SaveButton, this.CancelOperationButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}
		#endregion

		#region 属性
		/// <summary>输入控件样式代码</summary>
		public string InputControlsStylesCode { get; set; }
		/// <summary>主键输入控件</summary>
		public string QueryConditionObjectCode { get; set; }
		/// <summary>第二主键输入控件</summary>
		public string QueryConditionComObjectCode { get; set; }
		/// <summary>新增的操作代码</summary>
		public string ServerInsertOperationObjectCode { get; set; }
		/// <summary>修改的操作代码</summary>
		public string ServerUpdateOperationObjectCode { get; set; }
		/// <summary>查询一条记录的操作代码</summary>
		public string ServerQueryOperationObjectCode { get; set; }
		/// <summary>列表窗口的数据,保存后的记录并入其中</summary>
		public DataTable QueryData { get; set; }
		/// <summary>0 新增,1 修改,2 浏览</summary>
		public int OperationState { get; set; }
		/// <summary>复制当前记录来新增</summary>
		public bool Copy { get; set; }
		/// <summary>查询条件</summary>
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
			int tTop = 8;
			foreach (XmlElement tField in CommonFunction.GetInputControlsStyles(this.InputControlsStylesCode))
			{
				MyInputText tInput = new MyInputText();
				tInput.Name = tField.GetAttribute("Code");
				tInput.Caption = tField.GetAttribute("Caption");
				tInput.ReadOnly = tField.GetAttribute("ReadOnly") == "true" || this.OperationState == 2 || (this.OperationState == 1 && (tInput.Name == this.QueryConditionObjectCode || tInput.Name == this.QueryConditionComObjectCode));
				tInput.Required = tField.GetAttribute("Required") == "true";
				tInput.Location = new System.Drawing.Point(8, tTop);
				this.Controls.Add(tInput);
				tTop += 28;
			}
			this.SaveButton.Location = new System.Drawing.Point(this.ClientSize.Width - 168, tTop);
			this.CancelOperationButton.Location = new System.Drawing.Point(this.ClientSize.Width - 84, tTop);
			this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, Math.Max(this.ClientSize.Height, tTop + 32));
			this.Text = this.Text.Replace("新增", new string[] {"新增", "修改", "浏览"}[this.OperationState]);
			this.IsAllowOperation = this.OperationState != 2;
			base.OnLoad(e);
		}

		/// <summary>
		/// 按名称找输入控件
		/// </summary>
		public Control FindControl(string Name)
		{
			return this.Controls[Name];
		}

		/// <summary>
		/// 检查必须输入的内容,空的提示并给焦点
		/// </summary>
		public bool CommonlyInputDataValidity()
		{
			foreach (MyInputText tInput in this.Controls.OfType<MyInputText>())
			{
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
			MyInputText[] tInputs = this.Controls.OfType<MyInputText>().ToArray();
			DataTable tTable = DataSet.Tables.Add(this.MainTableName);
			foreach (MyInputText tInput in tInputs) tTable.Columns.Add(tInput.Name);
			tTable.Rows.Add(tInputs.Select(tInput => tInput.TextBoxText.Trim()).ToArray());
		}

		/// <summary>
		/// 用数据集第一行填充输入控件
		/// </summary>
		public void CommonlyInputBrowseData(DataSet DataSet)
		{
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
			foreach (string tCode in new string[] {this.QueryConditionObjectCode, this.QueryConditionComObjectCode})
				this.QueryCondition.Rows.Add(tCode, ((MyInputText)this.FindControl(tCode)).TextBoxText.Trim());
		}

		/// <summary>
		/// 保存后的记录并入列表窗口的数据
		/// </summary>
		public void UpdateQueryData(DataTable Table)
		{
			this.QueryData.Merge(Table);
		}
	}
}
