using System.Data;
using WinFrmCalender;
using WpfZaiko;

namespace WinFrmExpirationDateSchedule1;
public partial class UCDays : UserControl
{
	/// <summary>
	/// The entry frmEVT opens: its day of the month shown and, for a stored entry, its fields.
	/// An empty STR_HINMEI opens a new entry.
	/// </summary>
	public static string STR_DAY = "";
	public static string STR_HINMEI = "";
	public static string STR_KOUNYUU = "";
	public static string STR_MEMO = "";
	readonly int day;
	public UCDays(int d)
	{
		InitializeComponent();
		day = d;
		dayBtn.Text = d.ToString();
	}
	/// <summary>
	/// 品名リストの読み込み: the entries whose ExpirationDate is this day, written as 追加 writes it.
	/// </summary>
	public void ReadDay()
	{
		string dbPath = "Data Source=" + Path.Combine(Application.StartupPath, "Data", "event.db");
		string date = new DateTime(int.Parse(MainFrm.STR_YEAR), int.Parse(MainFrm.STR_MONTH), day).ToString("yyyy/MM/dd");
		DataTable dt = new Class_sysdataSQLite().readTableZ(dbPath, "tblEvent", date);
		eventLst.Items.Clear();
		if (dt == null)
			return;
		foreach (DataRowView row in dt.DefaultView)
			eventLst.Items.Add(row);
	}

	private void DayBtn_Click(object sender, EventArgs e)
	{
		STR_HINMEI = "";
		Class_sysdataSQLite.TblEvents.Id = 0;
		OpenEVT();
	}

	private void EventLst_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Clearing the list on reading raises this too, with nothing selected.
		if (eventLst.SelectedItem is not DataRowView row)
			return;
		STR_HINMEI = row["event"].ToString();
		STR_KOUNYUU = row["PurchaseDate"].ToString();
		STR_MEMO = row["memo"].ToString();
		Class_sysdataSQLite.TblEvents.Id = Convert.ToInt32(row["id"]);
		OpenEVT();
	}
	private void EventLst_MouseClick(object sender, MouseEventArgs e)
	{
		// Below the listed entries the list is the day itself.
		if (eventLst.IndexFromPoint(e.Location) == ListBox.NoMatches)
			DayBtn_Click(sender, e);
	}
	/// <summary>
	/// Opens frmEVT in the calendar's font, then reads the month again to show what it added or deleted.
	/// </summary>
	private void OpenEVT()
	{
		STR_DAY = day.ToString();
		MainFrm main = (MainFrm)FindForm();
		using (frmEVT evt = new() { Font = main.Font })
			evt.ShowDialog(main);
		main.ReadMonth();
	}

	private void InitializeComponent()
	{
		dayBtn = new Button();
		eventLst = new ListBox();
		SuspendLayout();
		// 
		// dayBtn
		// 
		dayBtn.Dock = DockStyle.Top;
		dayBtn.FlatAppearance.BorderSize = 0;
		dayBtn.FlatStyle = FlatStyle.Flat;
		dayBtn.Name = "dayBtn";
		dayBtn.Size = new Size(126, 28);
		dayBtn.TabIndex = 0;
		dayBtn.Text = "00";
		dayBtn.TextAlign = ContentAlignment.MiddleLeft;
		dayBtn.Click += DayBtn_Click;
		// 
		// eventLst
		// 
		eventLst.BorderStyle = BorderStyle.None;
		eventLst.DisplayMember = "event";
		eventLst.Dock = DockStyle.Fill;
		eventLst.IntegralHeight = false;
		eventLst.Name = "eventLst";
		eventLst.TabIndex = 1;
		eventLst.SelectedIndexChanged += EventLst_SelectedIndexChanged;
		eventLst.MouseClick += EventLst_MouseClick;
		// 
		// UCDays
		// 
		BackColor = Color.White;
		BorderStyle = BorderStyle.FixedSingle;
		Controls.Add(eventLst);
		Controls.Add(dayBtn);
		Dock = DockStyle.Fill;
		Margin = new Padding(1);
		Name = "UCDays";
		Size = new Size(128, 96);
		Click += DayBtn_Click;
		ResumeLayout(false);
	}
	#region メンバイベント
	private Button dayBtn;
	private ListBox eventLst;
	#endregion
}
