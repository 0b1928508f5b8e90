/*
 * Routes message boxes through one method that shows the box and returns the button the user
 * chose.
 */
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 消息窗口
	/// </summary>
	public class MessageWindow
	{
		/// <summary>
		/// 显示消息,返回用户的回答
		/// </summary>
		public static DialogResult Show(string Text, string Caption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
		{
			return MessageBox.Show(Text, Caption, Buttons, Icon);
		}
	}
}
