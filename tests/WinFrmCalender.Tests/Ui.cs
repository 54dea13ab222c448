using System.Data;
using System.Runtime.ExceptionServices;
using Microsoft.Data.Sqlite;
using WinFrmCalender;
using WinFrmExpirationDateSchedule1;
using WpfZaiko;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinFrmCalender.Tests;

/// <summary>
/// Test helper: the program's data reset to what it ships, and modal forms answered while a call waits on them.
/// </summary>
public abstract class Ui : IDisposable
{
	protected static readonly string EventDb = "Data Source=" + Path.Combine(Application.StartupPath, "Data", "event.db");
	protected static readonly string FoodsDb = "Data Source=" + Path.Combine(Application.StartupPath, "Data", "foodsDB.db");
	protected MainFrm main;
	/// <summary>Message boxes closed so far, by whichever Modal call's timer saw them first.</summary>
	static int boxes;

	protected Ui()
	{
		SqliteConnection.ClearAllPools();
		foreach (string db in new[] { "event.db", "foodsDB.db" })
			File.Copy(Path.Combine(Application.StartupPath, "Shipped", db), Path.Combine(Application.StartupPath, "Data", db), true);
	}

	public void Dispose() => main?.Dispose();

	/// <summary>Starts the calendar as Program does, shown on the current month.</summary>
	protected void Start()
	{
		main = new MainFrm();
		main.Show();
	}

	protected static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true)[0];

	protected UCDays Day(int day) => Find<UCDays>(main, "ucDays" + day);

	protected static readonly DateTime Today = DateTime.Today;

	/// <summary>A day of the current month, written as 追加 writes it.</summary>
	protected static string Date(int day) => new DateTime(Today.Year, Today.Month, day).ToString("yyyy/MM/dd");

	/// <summary>The product names shown by a ListBox.</summary>
	protected static string[] Shown(ListBox lst) => lst.Items.Cast<object>().Select(lst.GetItemText).ToArray();

	protected static string[] Listed(UCDays day) => Shown(Find<ListBox>(day, "eventLst"));

	/// <summary>
	/// Runs call. Each message box it shows is closed; while it waits on frmEVT, each step runs on the
	/// dialog in turn, and the last must close it. Returns the number of message boxes closed.
	/// </summary>
	protected static int Modal(Action call, params Action<frmEVT>[] steps)
	{
		var queue = new Queue<Action<frmEVT>>(steps);
		Exception error = null;
		int before = boxes;
		bool busy = false;
		using var boxTimer = new System.Windows.Forms.Timer { Interval = 50 };
		using var stepTimer = new System.Windows.Forms.Timer { Interval = 100 };
		boxTimer.Tick += (s, e) =>
		{
			foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
			{
				boxes++;
				box.Close();
			}
		};
		stepTimer.Tick += (s, e) =>
		{
			frmEVT evt = Application.OpenForms.OfType<frmEVT>().FirstOrDefault(f => f.Visible);
			// A step that waits on a message box lets this tick again before it returns.
			if (evt == null || busy)
				return;
			busy = true;
			try
			{
				if (queue.Count == 0)
					throw new InvalidOperationException("frmEVT was left open");
				queue.Dequeue()(evt);
			}
			catch (Exception ex)
			{
				error ??= ex;
				evt.Close();
			}
			busy = false;
		};
		boxTimer.Start();
		stepTimer.Start();
		call();
		if (error != null)
			ExceptionDispatchInfo.Capture(error).Throw();
		Assert.Empty(queue);
		return boxes - before;
	}

	/// <summary>Stores an entry through the data layer, as 追加 does.</summary>
	protected static int AddEvent(string expiration, string product, string purchase, string memo)
	{
		Class_sysdataSQLite.TblEvents.ExpirationDate = expiration;
		Class_sysdataSQLite.TblEvents.Event = product;
		Class_sysdataSQLite.TblEvents.PurchaseDate = purchase;
		Class_sysdataSQLite.TblEvents.Memo = memo;
		Modal(() => new Class_sysdataSQLite().insertTable(EventDb, "tblEvent"));
		DataTable dt = new Class_sysdataSQLite().readTableT(EventDb, "tblEvent", 3);
		return Convert.ToInt32(dt.Rows[dt.Rows.Count - 1]["id"]);
	}
}
