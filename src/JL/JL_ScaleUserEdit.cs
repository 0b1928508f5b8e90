/*
 * Edits one scale-user record in a dialog whose mode the list form sets through OperationState
 * before showing it: 0 for add or copy, 1 for update and 2 for browse. On load, every mode except
 * a plain add fetches the record through BrowseOperation and QueryOperation, using the
 * QueryCondition the caller supplied. A plain add instead pre-fills the scale code and name.
 * SaveOperation validates the inputs and sends an insert or update request through the shared web
 * service. On success it re-queries the record into QueryData, the list's result table.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ZENLEREX.Win.Common;
using ZENLEREX.Win.UserControl;
using C1.Win.C1FlexGrid;
using ZENLEREX.Win.Frm;
using System.Collections.Generic;

namespace ZENLEREX.Client.JL
{
	public class JL_ScaleUserEdit : ZENLEREX.Win.Frm.FrmCommonlyInput
	{
		/// <summary>
		/// Set by the list before ShowDialog, and written into the ScaleCode and ScaleName inputs
		/// for a plain add, both on load and after each successful insert.
		/// </summary>
		public string myScaleCode;
		public string myScaleName;

		/// <summary>
		/// 必要的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public JL_ScaleUserEdit()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.CancelOperationButton.Name = "CancelOperationButton";
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(392, 81);
			this.InputControlsStylesCode = "JL_ScaleUserEdit";
			this.Name = "JL_ScaleUserEdit";
			this.QueryConditionComObjectCode = "UserCode";
			this.QueryConditionObjectCode = "ScaleCode";
			this.ServerInsertOperationObjectCode = "JL_ScaleUser_Insert";
			this.ServerQueryOperationObjectCode = "JL_ScaleUser_QueryOne";
			this.ServerUpdateOperationObjectCode = "JL_ScaleUser_Update";
			this.Text = "FrmCommonlyInput---新增";
			this.Load += new System.EventHandler(this.JL_ScaleUserEdit_Load);

		}
		#endregion

		private bool SaveOperation()
		{
			#region 验证数据
			if (!CommonlyInputDataValidity()) return false;
			#endregion

			bool tSuccess = false;

			DataSet tDSSave;
			
			AccessDataSet tAccessServer = new AccessDataSet();
			DataSet OutDataSet = new DataSet();

			tDSSave = null;
			if (this.OperationState == 0) 
			{
				// CommonlyInputGetData copies the control values into the request set built for
				// the insert or update operation code.
				tDSSave = tAccessServer.CreatInDataSet(this.ServerInsertOperationObjectCode);
				this.CommonlyInputGetData(tDSSave);
			}
				
			if (this.OperationState == 1) 
			{
				tDSSave = tAccessServer.CreatInDataSet(this.ServerUpdateOperationObjectCode);
				this.CommonlyInputGetData(tDSSave);
			}

			if (StaticVariable.sZENLEREXWebService.Execute(tDSSave,ref OutDataSet))
			{
				if (this.QueryData != null)
				{
					// Re-queries only the saved record and merges its main-table rows into
					// QueryData, so the list shows the change without a full refresh.
					this.UpdateQueryCondition();
					DataSet tDSQuery;
					if (QueryOperation(this.ServerQueryOperationObjectCode,out tDSQuery)) this.UpdateQueryData(tDSQuery.Tables[this.MainTableName]);
				}

				tSuccess = true;
				MessageWindow.Show("保存完毕！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
				
			}
			else 
			{
				// A failed call reports through the output's "Exception" table, whose first row
				// holds the message shown.
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error); 
			}

			return tSuccess;
		}

		private bool BrowseOperation()
		{
			DataSet tDSQuery;
			
			
			//查询操作
			if(QueryOperation(this.ServerQueryOperationObjectCode,out tDSQuery))
			{
				//验证数据
				if (tDSQuery.Tables[this.MainTableName].Rows.Count == 0)
				{
					// No rows means the record chosen in the list no longer exists; the false
					// return makes Load set IsAllowOperation to false.
					MessageWindow.Show("当前记录已被删除！",StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}

				//填充控件
				this.CommonlyInputBrowseData(tDSQuery);
				
				return true;
			}
			return false;
		}

		private bool QueryOperation(string ObjectCode,out DataSet OutDataSet)
		{
			OutDataSet = null;
			AccessDataSet tAccessServer = new AccessDataSet();
			DataSet tinDataSet = tAccessServer.CreatInDataSet(ObjectCode);
			// A DataTable can belong to only one DataSet, so QueryCondition is removed by its
			// table name on both paths before the request set is disposed, leaving it free for
			// later calls.
			tinDataSet.Tables.Add(this.QueryCondition);
			if(StaticVariable.sZENLEREXWebService.Execute(tinDataSet,ref OutDataSet))
			{
				tinDataSet.Tables.Remove("QueryCondition");
				tinDataSet.Dispose();
				
				return true;
			}
			else
			{
				tinDataSet.Tables.Remove("QueryCondition");
				tinDataSet.Dispose();
				
				MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				
				return false;
			}
		}

		private void JL_ScaleUserEdit_Load(object sender, System.EventArgs e)
		{
			if (this.OperationState == 1 || this.OperationState == 2 || this.Copy)
			{
				if(!BrowseOperation()) this.IsAllowOperation = false;			
			}

			if (this.OperationState == 0 && !this.Copy)
			{
				((MyInputText)this.FindControl("ScaleCode")).TextBoxText = this.myScaleCode;
				((MyInputText)this.FindControl("ScaleName")).TextBoxText = this.myScaleName;
			}

			
		}

		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			// A successful add keeps the dialog open and restores the scale fields for the next
			// entry, while update and browse close it.
			if(this.SaveOperation())
			{
				if (this.OperationState == 0)
				{
					((MyInputText)this.FindControl("ScaleCode")).TextBoxText = this.myScaleCode;
					((MyInputText)this.FindControl("ScaleName")).TextBoxText = this.myScaleName;
				}
				else this.Close();
			}
		}

		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();		
		}
		
		
	}
}
