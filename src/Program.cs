/*
 * Starts the client: Main runs the scale-user list window, which CreateScaleUserList builds after
 * setting the shared server and user code that later server calls read.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ZENLEREX.Client.JL;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client
{
	/// <summary>
	/// 程序入口
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] Args)
		{
			Application.Run(CreateScaleUserList(Args));
		}

		/// <summary>
		/// 连接应用服务器,取命令行的用户代码,建立磅秤用户窗口
		/// </summary>
		public static JL_ScaleUserList CreateScaleUserList(string[] Args)
		{
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENLEREX.xml"));
			// A missing argument leaves the user code null.
			StaticVariable.sUserCode = Args.Length > 0 ? Args[0] : null;
			JL_ScaleUserList tfrmtemp = new JL_ScaleUserList();
			tfrmtemp.Text = "磅秤用户";
			return tfrmtemp;
		}
	}
}
