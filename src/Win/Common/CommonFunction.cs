/*
 * Helpers for calls to the application server. A condition is a QueryCondition table with one
 * (Name, Value) row per condition. Execute sends it in a data set named by the operation code and
 * shows the server's message when the call fails. Security uses Execute to ask whether the current
 * user holds a right.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 公用函数
	/// </summary>
	public class CommonFunction
	{
		/// <summary>
		/// 当前用户是否有此权限,没有则提示并返回false
		/// </summary>
		public static bool Security(string RightCode)
		{
			DataTable tCondition = NewQueryCondition();
			tCondition.Rows.Add("UserCode", StaticVariable.sUserCode);
			tCondition.Rows.Add("RightCode", RightCode);
			DataSet tOutDataSet;
			return Execute("Sys_Security", tCondition, out tOutDataSet);
		}

		/// <summary>
		/// 建立查询条件表:每行一个条件(Name,Value)
		/// </summary>
		public static DataTable NewQueryCondition()
		{
			DataTable tCondition = new DataTable("QueryCondition");
			tCondition.Columns.Add("Name");
			tCondition.Columns.Add("Value");
			return tCondition;
		}

		/// <summary>
		/// 带条件送应用服务器执行,失败时显示服务器的消息
		/// </summary>
		public static bool Execute(string ObjectCode, DataTable Condition, out DataSet OutDataSet)
		{
			OutDataSet = null;
			DataSet tInDataSet = new AccessDataSet().CreatInDataSet(ObjectCode);
			// A null condition sends an empty data set.
			if (Condition != null) tInDataSet.Tables.Add(Condition);
			bool tSuccess = StaticVariable.sZENLEREXWebService.Execute(tInDataSet, ref OutDataSet);
			// A DataTable can belong to only one DataSet, so the condition is detached here and
			// the caller can send the same table again.
			tInDataSet.Tables.Clear();
			if (!tSuccess) MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return tSuccess;
		}

		/// <summary>
		/// 读取InputControlsStyles.xml中一组输入控件的样式
		/// </summary>
		public static XmlNodeList GetInputControlsStyles(string StylesCode)
		{
			XmlDocument tStyles = new XmlDocument();
			tStyles.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputControlsStyles.xml"));
			// The styles file is read from disk on every call, and a code with no match gives an
			// empty list.
			return tStyles.SelectNodes("/InputControlsStyles/" + StylesCode + "/Field");
		}
	}
}
