/*
 * Labelled text box: an 80-pixel caption at the left and a 200-pixel box from x=84, 284 by 24 in
 * all, so 28-pixel rows leave a 4-pixel gap.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 带标题的文本输入框
	/// </summary>
	public class MyInputText : System.Windows.Forms.UserControl
	{
		private Label myCaption;
		private TextBox myTextBox;

		public MyInputText()
		{
			InitializeComponent();
		}

		#region 组件设计器生成的代码
		private void InitializeComponent()
		{
			this.myCaption = new Label();
			this.myTextBox = new TextBox();
			this.myCaption.Location = new Point(0, 3);
			this.myCaption.Size = new Size(80, 18);
			this.myTextBox.Location = new Point(84, 0);
			this.myTextBox.Size = new Size(200, 21);
			this.Controls.AddRange(new Control[] {this.myCaption, this.myTextBox});
			this.Size = new Size(284, 24);
		}
		#endregion

		/// <summary>标题</summary>
		public string Caption
		{
			get { return this.myCaption.Text; }
			set { this.myCaption.Text = value; }
		}

		/// <summary>输入的内容</summary>
		public string TextBoxText
		{
			get { return this.myTextBox.Text; }
			set { this.myTextBox.Text = value; }
		}

		/// <summary>只读</summary>
		public bool ReadOnly
		{
			// Locks only the text box; Required is a plain flag that callers check.
			get { return this.myTextBox.ReadOnly; }
			set { this.myTextBox.ReadOnly = value; }
		}

		/// <summary>必须输入</summary>
		public bool Required { get; set; }
	}
}
