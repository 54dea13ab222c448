namespace WinFrmExpirationDateSchedule1;
public partial class MainFrm : Form
{
	/// <summary>
	/// The month shown. frmEVT builds its 賞味期限 from these and UCDays.STR_DAY.
	/// </summary>
	public static string STR_YEAR = "";
	public static string STR_MONTH = "";
	public MainFrm()
	{
		InitializeComponent();
		ShowMonth(DateTime.Today);
	}
	/// <summary>
	/// 月の表示: one UCDays per day under its weekday, the cells before the 1st left blank.
	/// </summary>
	/// <param name="d">any day of the month to show</param>
	private void ShowMonth(DateTime d)
	{
		STR_YEAR = d.Year.ToString();
		STR_MONTH = d.Month.ToString();
		monthLbl.Text = $"{STR_YEAR}年{STR_MONTH}月";
		daysTbl.SuspendLayout();
		foreach (UCDays old in daysTbl.Controls.OfType<UCDays>().ToList())
			old.Dispose();
		int blank = (int)new DateTime(d.Year, d.Month, 1).DayOfWeek;
		for (int day = 1; day <= DateTime.DaysInMonth(d.Year, d.Month); day++)
		{
			int cell = blank + day - 1;
			// Row 0 holds the weekday headings.
			daysTbl.Controls.Add(new UCDays(day) { Name = "ucDays" + day }, cell % 7, cell / 7 + 1);
		}
		daysTbl.ResumeLayout();
		ReadMonth();
	}
	/// <summary>
	/// 月の再読み込み: each day lists its entries anew.
	/// </summary>
	public void ReadMonth()
	{
		foreach (UCDays day in daysTbl.Controls.OfType<UCDays>())
			day.ReadDay();
	}
	private DateTime MonthShown => new(int.Parse(STR_YEAR), int.Parse(STR_MONTH), 1);

	private void BtnPrev_Click(object sender, EventArgs e)
	{
		ShowMonth(MonthShown.AddMonths(-1));
	}

	private void BtnNext_Click(object sender, EventArgs e)
	{
		ShowMonth(MonthShown.AddMonths(1));
	}

	private void InitializeComponent()
	{
		prevBtn = new Button();
		monthLbl = new Label();
		nextBtn = new Button();
		daysTbl = new TableLayoutPanel();
		daysTbl.SuspendLayout();
		SuspendLayout();
		// 
		// prevBtn
		// 
		prevBtn.FlatStyle = FlatStyle.Popup;
		prevBtn.Location = new Point(12, 8);
		prevBtn.Name = "prevBtn";
		prevBtn.Size = new Size(75, 38);
		prevBtn.TabIndex = 0;
		prevBtn.Text = "前月";
		prevBtn.Click += BtnPrev_Click;
		// 
		// monthLbl
		// 
		monthLbl.Font = new Font("Yu Gothic UI", 15.75F, FontStyle.Regular, GraphicsUnit.Point, 128);
		monthLbl.Location = new Point(95, 8);
		monthLbl.Name = "monthLbl";
		monthLbl.Size = new Size(170, 38);
		monthLbl.TabIndex = 1;
		monthLbl.Text = "0000年00月";
		monthLbl.TextAlign = ContentAlignment.MiddleCenter;
		// 
		// nextBtn
		// 
		nextBtn.FlatStyle = FlatStyle.Popup;
		nextBtn.Location = new Point(273, 8);
		nextBtn.Name = "nextBtn";
		nextBtn.Size = new Size(75, 38);
		nextBtn.TabIndex = 2;
		nextBtn.Text = "翌月";
		nextBtn.Click += BtnNext_Click;
		// 
		// daysTbl: weekday headings in row 0, up to six weeks below
		// 
		daysTbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		daysTbl.ColumnCount = 7;
		daysTbl.RowCount = 7;
		for (int i = 0; i < 7; i++)
		{
			daysTbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F / 7));
			daysTbl.Controls.Add(new Label { Text = "日月火水木金土"[i].ToString(), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter }, i, 0);
		}
		daysTbl.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
		for (int i = 0; i < 6; i++)
			daysTbl.RowStyles.Add(new RowStyle(SizeType.Percent, 100F / 6));
		daysTbl.Location = new Point(12, 54);
		daysTbl.Name = "daysTbl";
		daysTbl.Size = new Size(896, 614);
		daysTbl.TabIndex = 3;
		// 
		// MainFrm
		// 
		AutoScaleDimensions = new SizeF(8F, 20F);
		AutoScaleMode = AutoScaleMode.Font;
		BackColor = Color.AliceBlue;
		ClientSize = new Size(920, 680);
		Controls.Add(daysTbl);
		Controls.Add(nextBtn);
		Controls.Add(monthLbl);
		Controls.Add(prevBtn);
		// frmEVT is laid out for this font and is handed it when a day opens it.
		Font = new Font("Yu Gothic UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 128);
		Name = "MainFrm";
		StartPosition = FormStartPosition.CenterScreen;
		Text = "賞味期限カレンダー";
		daysTbl.ResumeLayout(false);
		ResumeLayout(false);
	}
	#region メンバイベント
	private Button prevBtn;
	private Label monthLbl;
	private Button nextBtn;
	private TableLayoutPanel daysTbl;
	#endregion
}
