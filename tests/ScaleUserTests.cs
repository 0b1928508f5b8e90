using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;
using ZENLEREX.Client.JL;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.Tests
{
	/// <summary>
	/// 磅秤用户窗口的各项操作:像Program一样建立窗口,每个测试用一份新的服务器数据
	/// </summary>
	public class ScaleUserTests : IDisposable
	{
		private string myDataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZENLEREX.xml");
		private JL_ScaleUserList myList;

		public ScaleUserTests()
		{
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/ZENLEREX.xml"), this.myDataFile, true);
			this.Start("admin");
		}

		private void Start(string UserCode)
		{
			this.myList = Program.CreateScaleUserList(UserCode == null ? new string[0] : new string[] {UserCode});
			this.myList.Show();
		}

		public void Dispose()
		{
			this.myList.Dispose();
		}

		private TreeView Tree
		{
			get { return this.myList.Controls.OfType<TreeView>().Single(); }
		}

		private C1FlexGrid Grid
		{
			get { return this.myList.Controls.OfType<C1FlexGrid>().Single(); }
		}

		private ToolBar Bar
		{
			get { return this.myList.Controls.OfType<ToolBar>().Single(); }
		}

		[Fact]
		public void OpenShowsTreeAndGrid()
		{
			Assert.Equal("磅秤用户", this.myList.Text);
			Assert.Equal(new[] {"浏览", "新增", "删除", "刷新", "帮助", "退出"}, this.Bar.Buttons.Cast<ToolBarButton>().Where(b => b.Visible && b.Text != "").Select(b => b.Text));
			Assert.Equal("磅秤", this.Tree.Nodes[0].Text);
			Assert.Equal(new[] {"一号磅(01)", "二号磅(02)", "三号磅(03)"}, this.Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Equal(3, this.Grid.RowCount);
		}
	}
}
