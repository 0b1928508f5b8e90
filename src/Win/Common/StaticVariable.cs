namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 全局静态变量
	/// </summary>
	public class StaticVariable
	{
		/// <summary>消息窗口的标题</summary>
		public static string MessageBoxTitle = "ZENLEREX";
		/// <summary>应用服务器</summary>
		public static ZENLEREXWebService sZENLEREXWebService;
		/// <summary>当前用户代码</summary>
		public static string sUserCode;
	}
}
