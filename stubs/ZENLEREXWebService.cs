// 替身:ZENLEREX 应用服务器(客户端以 Web 服务调用,无处可得)。在本进程内执行操作,
// 数据是 exe 旁的 ZENLEREX.xml(由 stubs/ZENLEREX.xml 复制),每次修改后写回。
using System;
using System.Collections.Generic;
using System.Data;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 应用服务器
	/// </summary>
	public class ZENLEREXWebService
	{
		private string myDataFile;

		public ZENLEREXWebService(string DataFile)
		{
			this.myDataFile = DataFile;
		}

		/// <summary>
		/// 执行以InDataSet为名的操作,结果在OutDataSet的MainTable;失败时返回false,消息在Exception表
		/// </summary>
		public bool Execute(DataSet InDataSet, ref DataSet OutDataSet)
		{
			OutDataSet = new DataSet();
			try
			{
				DataSet tData = new DataSet();
				tData.ReadXml(this.myDataFile);
				DataTable tScaleUser = tData.Tables["ScaleUser"];
				string tScaleCode = Value(InDataSet, "ScaleCode"), tUserCode = Value(InDataSet, "UserCode");
				DataRow[] tRows = Find(tScaleUser, "ScaleCode", tScaleCode, "UserCode", tUserCode);
				switch (InDataSet.DataSetName)
				{
					case "Sys_Security":
						if (Find(tData.Tables["UserRight"], "UserCode", tUserCode ?? "", "RightCode", Value(InDataSet, "RightCode")).Length == 0) throw new Exception("您没有此操作的权限！");
						return true;
					case "JL_ScaleUser_QueryScaleCode":
						OutDataSet.Merge(tData.Tables["Scale"]);
						OutDataSet.Tables[0].TableName = "MainTable";
						return true;
					case "JL_ScaleUser_QuerySortCondition":
						tRows = Find(tScaleUser, "ScaleCode", Value(InDataSet, "Sort"));
						break;
					case "JL_ScaleUser_QueryOne":
						break;
					case "JL_ScaleUser_Insert":
						if (tRows.Length > 0) throw new Exception("该磅秤用户已存在！");
						tScaleUser.Rows.Add(tScaleCode, tUserCode);
						tData.WriteXml(this.myDataFile, XmlWriteMode.WriteSchema);
						return true;
					case "JL_ScaleUser_Update":
					case "JL_ScaleUser_Delete":
						if (tRows.Length == 0) throw new Exception("该磅秤用户不存在！");
						if (InDataSet.DataSetName.EndsWith("_Delete")) tRows[0].Delete();
						else foreach (DataColumn tColumn in InDataSet.Tables["MainTable"].Columns)
							if (tScaleUser.Columns.Contains(tColumn.ColumnName)) tRows[0][tColumn.ColumnName] = InDataSet.Tables["MainTable"].Rows[0][tColumn];
						tData.WriteXml(this.myDataFile, XmlWriteMode.WriteSchema);
						return true;
					default:
						throw new Exception("未知的操作：" + InDataSet.DataSetName);
				}
				DataTable tResult = OutDataSet.Tables.Add("MainTable");
				tResult.PrimaryKey = new DataColumn[] {tResult.Columns.Add("ScaleCode"), tResult.Columns.Add("UserCode")};
				tResult.Columns.Add("ScaleName");
				foreach (DataRow trow in tRows)
					tResult.Rows.Add(trow["ScaleCode"], trow["UserCode"], Find(tData.Tables["Scale"], "ScaleCode", trow["ScaleCode"].ToString())[0]["ScaleName"]);
				return true;
			}
			catch (Exception ex)
			{
				OutDataSet.Tables.Add("Exception").Columns.Add("Message");
				OutDataSet.Tables["Exception"].Rows.Add(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// 取送来的值:先从MainTable的行,再从QueryCondition的条件;没有则为null
		/// </summary>
		private static string Value(DataSet InDataSet, string Name)
		{
			if (InDataSet.Tables.Contains("MainTable")) return InDataSet.Tables["MainTable"].Rows[0][Name].ToString();
			if (InDataSet.Tables.Contains("QueryCondition"))
				foreach (DataRow trow in InDataSet.Tables["QueryCondition"].Rows)
					if (trow["Name"].ToString() == Name && trow["Value"] != DBNull.Value) return trow["Value"].ToString();
			return null;
		}

		/// <summary>
		/// 找出各列等于给定值的行,值为null的列不限(参数为列名,值,列名,值…)
		/// </summary>
		private static DataRow[] Find(DataTable Table, params string[] NamesValues)
		{
			List<DataRow> tRows = new List<DataRow>();
			foreach (DataRow trow in Table.Rows)
			{
				bool tMatch = true;
				for (int i = 0; i < NamesValues.Length; i += 2)
					tMatch &= NamesValues[i + 1] == null || trow[NamesValues[i]].ToString() == NamesValues[i + 1];
				if (tMatch) tRows.Add(trow);
			}
			return tRows.ToArray();
		}
	}
}
