/*
 * xUnit tests that drive the scale-user list window through its toolbar, keys, tree and grid. They
 * answer the modal forms it opens and check the grid, the messages shown and the server data file.
 * Each test copies a fresh data file and starts the window as admin. Parallel runs are turned off
 * because the window, the static user and that file are shared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;
using ZENLEREX.Client.JL;
using ZENLEREX.Win.UserControl;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENLEREX.Client.Tests
{
	/// <summary>
	/// 磅秤用户窗口的各项操作:像Program一样建立窗口,每个测试用一份新的服务器数据
	/// </summary>
	public class ScaleUserTests : IDisposable
	{
		const BindingFlags myHidden = BindingFlags.NonPublic | BindingFlags.Instance;
		static string myBase = AppDomain.CurrentDomain.BaseDirectory, myDataFile = Path.Combine(myBase, "ZENLEREX.xml");
		JL_ScaleUserList myList;
		/// <summary>消息窗口里看到的文字</summary>
		List<string> mySeen = new List<string>();

		public ScaleUserTests()
		{
			// Overwrites the server data with the copy under stubs so each test starts from the
			// same rows.
			File.Copy(Path.Combine(myBase, "../../../../stubs/ZENLEREX.xml"), myDataFile, true);
			Start("admin");
		}

		void Start(string UserCode)
		{
			// Built as Main does, which also sets the static user and server.
			myList = Program.CreateScaleUserList(new string[] {UserCode});
			// Shown non-modally so Load runs before the test acts.
			myList.Show();
		}

		public void Dispose() => myList.Dispose();

		TreeView Tree => myList.Controls.OfType<TreeView>().Single();
		C1FlexGrid Grid => myList.Controls.OfType<C1FlexGrid>().Single();
		ToolBar Bar => myList.Controls.OfType<ToolBar>().Single();

		/// <summary>
		/// 做Open,在它打开的模态窗口里依次做各步,每步拿到最上层的窗口;多出的窗口关掉。
		/// 步骤在Tick之外执行,因为Mono的Timer在Tick返回前不再触发
		/// </summary>
		void Modal(Action Open, params Action<Form>[] Steps)
		{
			int tNext = 0;
			Form tLast = null;
			bool tDone = true;
			Exception tFault = null;
			Timer tTimer = new Timer {Interval = 100};
			tTimer.Tick += delegate
			{
				// Every 100 ms the topmost open form is checked, and the list itself on top means
				// no dialog is up yet.
				Form tTop = Application.OpenForms[Application.OpenForms.Count - 1];
				// A window still running its step is skipped; once that step finishes, whatever
				// form is on top, even the same one, gets the next step.
				if (tTop == myList || (!tDone && tTop == tLast)) return;
				// Windows beyond the given steps are closed but still counted, so the final count
				// check fails on them.
				Action<Form> tStep = tNext < Steps.Length ? Steps[tNext] : f => f.Close();
				tNext++;
				tLast = tTop;
				tDone = false;
				tTop.BeginInvoke((Action)delegate
				{
					try { tStep(tTop); }
					catch (Exception ex) { tFault = ex; tTop.Close(); }
					tDone = true;
				});
			};
			tTimer.Start();
			// Open blocks in the modal loop, and the timer keeps ticking during it.
			Open();
			tTimer.Dispose();
			Assert.Null(tFault);
			Assert.Equal(Steps.Length, tNext);
		}

		/// <summary>记下消息窗口的文字,再作回答</summary>
		Action<Form> Answer(DialogResult Result = DialogResult.OK) => f =>
		{
			// Reads the text through a private msgbox_text field of the message box form.
			mySeen.Add((string)f.GetType().GetField("msgbox_text", myHidden).GetValue(f));
			// Setting DialogResult closes the modal form with that answer.
			f.DialogResult = Result;
		};

		static MyInputText Input(Form Edit, string Name) => (MyInputText)((JL_ScaleUserEdit)Edit).FindControl(Name);
		static Button SaveButton(Form Edit) => Edit.Controls.OfType<Button>().First(b => b.Text == "保存");
		/// <summary>填用户代码后保存</summary>
		static Action<Form> Save(string UserCode) => f => { Input(f, "UserCode").TextBoxText = UserCode; SaveButton(f).PerformClick(); };
		/// <summary>
		/// Calls the toolbar's protected OnButtonClick through reflection so ButtonClick handlers
		/// run as for a real click.
		/// </summary>
		void Click(string Text) => typeof(ToolBar).GetMethod("OnButtonClick", myHidden).Invoke(Bar, new object[] {new ToolBarButtonClickEventArgs(Bar.Buttons.Cast<ToolBarButton>().First(b => b.Text == Text))});
		/// <summary>
		/// Calls the list's OnKeyDown override directly, bypassing focus.
		/// </summary>
		void Press(Keys Key) => typeof(Control).GetMethod("OnKeyDown", myHidden).Invoke(myList, new object[] {new KeyEventArgs(Key)});
		void Pick(int Scale) => Tree.SelectedNode = Tree.Nodes[0].Nodes[Scale];
		/// <summary>
		/// The cast reaches the DataGridView rows that C1FlexGrid.Rows hides.
		/// </summary>
		IEnumerable<DataGridViewRow> GridRows => ((DataGridView)Grid).Rows.Cast<DataGridViewRow>();
		string[] Users() => GridRows.Select(r => r.Cells["UserCode"].Value.ToString()).ToArray();
		/// <summary>
		/// Moving CurrentCell makes that row the grid's current row.
		/// </summary>
		void Select(string UserCode) => Grid.CurrentCell = GridRows.First(r => r.Cells["UserCode"].Value.Equals(UserCode)).Cells["UserCode"];
		/// <summary>另一个客户端改了服务器数据</summary>
		void Change(string Old, string New) => File.WriteAllText(myDataFile, File.ReadAllText(myDataFile).Replace(Old, New));

		/// <summary>服务器数据里符合条件的磅秤用户数</summary>
		int Stored(string Filter)
		{
			DataSet tData = new DataSet();
			tData.ReadXml(myDataFile);
			return tData.Tables["ScaleUser"].Select(Filter).Length;
		}

		[Fact]
		public void OpenShowsTreeAndGrid()
		{
			Assert.Equal("磅秤用户", myList.Text);
			Assert.Equal(new[] {"浏览", "新增", "删除", "刷新", "帮助", "退出"}, Bar.Buttons.Cast<ToolBarButton>().Where(b => b.Visible && b.Text != "").Select(b => b.Text));
			Assert.Equal("磅秤", Tree.Nodes[0].Text);
			Assert.Equal(new[] {"一号磅(01)", "二号磅(02)", "三号磅(03)"}, Tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Equal(3, Grid.RowCount);
		}

		[Fact]
		public void PickScaleShowsItsRows()
		{
			Pick(0);
			Assert.Equal(new[] {"admin", "zhang"}, Users());
			// A picked scale hides its own code and name columns, and the root shows them again.
			Assert.False(Grid.Cols["ScaleCode"].Visible || Grid.Cols["ScaleName"].Visible);
			Tree.SelectedNode = Tree.Nodes[0];
			Assert.Equal(3, Users().Length);
			Assert.True(Grid.Cols["ScaleCode"].Visible && Grid.Cols["ScaleName"].Visible);
		}

		[Fact]
		public void AddStoresRowAndStaysOpen()
		{
			Pick(1);
			string tScale = null;
			// Steps: read the prefilled scale, save wang, answer the saved message, then close the
			// form that stays open.
			Modal(() => Press(Keys.F5), f => { tScale = Input(f, "ScaleCode").TextBoxText + Input(f, "ScaleName").TextBoxText; Save("wang")(f); }, Answer(), f => f.Close());
			Assert.Equal("02二号磅", tScale);
			Assert.Equal(new[] {"保存完毕！"}, mySeen);
			Assert.Equal(new[] {"li", "wang"}, Users());
			Assert.Equal(1, Stored("ScaleCode='02' AND UserCode='wang'"));
		}

		[Fact]
		public void AddRefusesNoScaleEmptyCodeAndExistingRow()
		{
			Modal(() => Click("新增"), Answer());
			Pick(0);
			// Empty code, then a duplicate: each save is refused with a message, and the form
			// stays open until it is closed.
			Modal(() => Click("新增"), Save(""), Answer(), Save("zhang"), Answer(), f => f.Close());
			Assert.Equal(new[] {"请选中磅秤再新增！", "用户代码不能为空！", "该磅秤用户已存在！"}, mySeen);
		}

		[Fact]
		public void BrowseShowsRowReadOnly()
		{
			Select("li");
			string tUser = null;
			Modal(() => typeof(Control).GetMethod("OnDoubleClick", myHidden).Invoke(Grid, new object[] {EventArgs.Empty}), f =>
			{
				tUser = Input(f, "ScaleCode").TextBoxText + Input(f, "UserCode").TextBoxText + Input(f, "UserCode").ReadOnly + SaveButton(f).Enabled;
				f.Close();
			});
			// Scale 02, user li, key input read-only, save button disabled.
			Assert.Equal("02liTrueFalse", tUser);
		}

		[Fact]
		public void BrowseOrModifyDeletedRowAllowsNoSave()
		{
			Select("li");
			// Renaming li in the file makes the current row vanish on the server.
			Change("\"li\"", "\"zhou\"");
			Modal(() => Click("浏览"), Answer(), f => f.Close());
			// The message comes first, then the edit form opens, and clicking save there adds no
			// further message.
			Modal(() => Press(Keys.F3), Answer(), Save("li"), f => f.Close());
			Assert.Equal(new[] {"当前记录已被删除！", "当前记录已被删除！"}, mySeen);
		}

		[Fact]
		public void ModifySavesThroughUpdateAndCloses()
		{
			Select("li");
			bool tKeysLocked = false;
			// Both key inputs are locked in modify, and saving closes the form, so only the
			// message box remains.
			Modal(() => Press(Keys.F3), f => { tKeysLocked = Input(f, "ScaleCode").ReadOnly && Input(f, "UserCode").ReadOnly; SaveButton(f).PerformClick(); }, Answer());
			Assert.True(tKeysLocked);
			Assert.Equal(new[] {"保存完毕！"}, mySeen);
			Assert.Equal(new[] {"admin", "zhang", "li"}, Users());
		}

		[Fact]
		public void CopyAddsNewRowFromCurrent()
		{
			Select("li");
			// Copy opens an add form prefilled from li; saving zhao leaves li stored.
			Modal(() => Click("复制"), Save("zhao"), Answer(), f => f.Close());
			Assert.Equal(1, Stored("ScaleCode='02' AND UserCode='zhao'"));
			Assert.Equal(1, Stored("UserCode='li'"));
			Assert.Contains("zhao", Users());
		}

		[Fact]
		public void DeleteAsksFirst()
		{
			Select("zhang");
			// No keeps the row, and Yes deletes it from both the file and the grid.
			Modal(() => Click("删除"), Answer(DialogResult.No));
			Assert.Equal(1, Stored("UserCode='zhang'"));
			Modal(() => Click("删除"), Answer(DialogResult.Yes));
			Assert.Equal(0, Stored("UserCode='zhang'"));
			Assert.Equal(new[] {"admin", "li"}, Users());
		}

		[Fact]
		public void RefreshReadsServerAgain()
		{
			Change("\"li\"", "\"zhou\"");
			// Adds a fourth scale to the file, so Refresh must show both changes.
			Change("</ZENLEREX>", "<Scale ScaleCode=\"04\" ScaleName=\"四号磅\" /></ZENLEREX>");
			Click("刷新");
			Assert.Equal("四号磅(04)", Tree.Nodes[0].Nodes[3].Text);
			Assert.Equal(new[] {"admin", "zhang", "zhou"}, Users());
		}

		[Fact]
		public void F1ShowsHelpOfVisibleButtons()
		{
			Modal(() => Press(Keys.F1), Answer());
			Assert.Contains("新增：新增一条记录(F5)\n", mySeen[0]);
			// Hidden buttons such as 复制 are left out of the help.
			Assert.DoesNotContain("复制", mySeen[0]);
		}

		[Fact]
		public void ExitClosesWindow()
		{
			Click("退出");
			Assert.True(myList.IsDisposed);
		}

		[Fact]
		public void UserWithoutRightChangesNothing()
		{
			myList.Dispose();
			Start("guest");
			Pick(0);
			Modal(() => Click("新增"), Answer());
			Modal(() => Press(Keys.F3), Answer());
			Modal(() => Click("复制"), Answer());
			Modal(() => Click("删除"), Answer());
			// guest lacks each right, so add, modify, copy and delete are each refused.
			Assert.Equal(4, mySeen.Count(t => t == "您没有此操作的权限！"));
		}
	}
}
