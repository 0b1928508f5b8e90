using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 与应用服务器交换的数据集
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		/// 建立送往应用服务器的数据集,以操作代码为名
		/// </summary>
		public DataSet CreatInDataSet(string ObjectCode)
		{
			// The data set's name is what selects the operation on the server.
			return new DataSet(ObjectCode);
		}
	}
}
