/*
 * A Windows Forms dialog for adding or deleting one food entry with an expiration date, purchase
 * date, product name and memo. On load it sets the expiration date from static year, month and day
 * strings held by other classes, shows the current event id, and fills the product list from a
 * food database filtered by a katakana key. The katakana buttons change that filter. Add copies
 * the form values into the static TblEvents object and calls insertTable. Delete parses the hidden
 * id label and calls DeleteTable. UCDays.STR_HINMEI is shared state: a non-empty value prefills
 * the fields on load, and both delete and closing reset it to empty.
 */
using System.Data;
using WpfZaiko;

namespace WinFrmCalender;
public partial class frmEVT : Form
{
	public frmEVT()
	{
		InitializeComponent();
	}
	/// <summary>
	/// Current filter key for the product list; it starts at ア, so that group is shown on load.
	/// </summary>
	string KEY_FOODS = "ア";
    public static string dbPath = System.Windows.Forms.Application.StartupPath;
    private void FrmEVT_Load(object sender, EventArgs e)
	{
		// Builds a "year/month/day" string and parses it, so Parse throws if the parts do not form
		// a real date, such as "2024/2/30".
		expirationDTP.Value = DateTime.Parse($"{WinFrmExpirationDateSchedule1.MainFrm.STR_YEAR}/{WinFrmExpirationDateSchedule1.MainFrm.STR_MONTH}/{WinFrmExpirationDateSchedule1.UCDays.STR_DAY}");
		lblID.Text = Class_sysdataSQLite.TblEvents.Id.ToString();
        HinmeiDB(KEY_FOODS);
		// The prefill below runs after binding and clearing the selection, because each selection
		// change runs LstHinmei_SelectedIndexChanged, which resets the purchase date, memo and
		// product text.
		productLst.ClearSelected();

		if (!string.IsNullOrEmpty(WinFrmExpirationDateSchedule1.UCDays.STR_HINMEI))
		{
			productTxt.Text = WinFrmExpirationDateSchedule1.UCDays.STR_HINMEI;
			// Whenever STR_HINMEI is non-empty, STR_KOUNYUU must also hold a parsable date.
			purchaseDtp.Value = DateTime.Parse(WinFrmExpirationDateSchedule1.UCDays.STR_KOUNYUU);
			memoTxt.Text = WinFrmExpirationDateSchedule1.UCDays.STR_MEMO;
		}
    }
    /// <summary>
    /// 品名リストの読み込み
    /// </summary>
    /// <param name="k"></param>
    private void HinmeiDB(string k)
    {
        // This local dbPath hides the static field of the same name.
        string dbPath = Path.Combine(Application.StartupPath, "Data", "foodsDB.db");
        dbPath = "Data Source=" + dbPath;
        Class_sysdataSQLite sysdata = new();
        try
        {
            // Reads the rows of foodsTbl whose "key" column matches k.
            DataTable dt = sysdata.readTableH(dbPath, "foodsTbl", k, "key");
            // An empty result leaves the previously bound list on screen unchanged.
            if (dt.Rows.Count == 0)
            {
                return;
            }
            // The old table is detached first, then DisplayMember makes each row show its
            // "product" column.
            productLst.DataSource = null;
            productLst.DisplayMember = "product";
            productLst.DataSource = dt;
        }
        catch (Exception)
        {
            throw;
        }
    }
    /// <summary>
    /// LstHinmei_SelectedIndexChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void LstHinmei_SelectedIndexChanged(object sender, EventArgs e)
    {
        // 購入日クリア
        purchaseDtp.Value = DateTime.Now;
        // メモクリア
        memoTxt.Clear();
        // テキストクリア
        productTxt.Clear();
        // With DisplayMember set, the list's Text is the product column of the selected row.
        productTxt.Text = productLst.Text;
        return;
    }

	/// <summary>
	/// 追加ボタンのクリックイベント
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void BtnAdd_Click(object sender, EventArgs e)
	{
		// DB Path
        string dbPath = Path.Combine(Application.StartupPath, "Data", "event.db");
        dbPath = "Data Source=" + dbPath;

        Class_sysdataSQLite sysdata = new();
		try
		{
			// Get ExpirationDate
			// insertTable takes its values from the static TblEvents, so every field must be set
			// before the call.
			Class_sysdataSQLite.TblEvents.ExpirationDate = expirationDTP.Value.ToString("yyyy/MM/dd");
			Class_sysdataSQLite.TblEvents.Event = productTxt.Text;
			// Get PurchaseDate
            Class_sysdataSQLite.TblEvents.PurchaseDate = purchaseDtp.Value.ToString("yyyy/MM/dd");
            Class_sysdataSQLite.TblEvents.Memo = memoTxt.Text;
			// insert into
			DataTable dt = sysdata.insertTable(dbPath, "tblEvent");
			if (dt.Rows.Count == 0)
			{
				return;
			}
		}
		catch (Exception)
		{
			throw;
		}
	}

	private void BtnDel_Click(object sender, EventArgs e)
	{
		// DB Path
        string dbPath = Path.Combine(Application.StartupPath, "Data", "event.db");
        dbPath = "Data Source=" + dbPath;

        Class_sysdataSQLite sysdata = new();
		// lblID holds the event id as text; Parse throws if it is not an integer.
		try
		{
			// Set tblEvents.id
			Class_sysdataSQLite.TblEvents.Id = Int32.Parse(lblID.Text);
			// Delete record
			DataTable dt = sysdata.DeleteTable(dbPath, "tblEvent", Class_sysdataSQLite.TblEvents.Id);
			// A null result skips the reset of the form and the shared product name.
			if (dt == null)
				return;
			productTxt.Clear();
			// After a delete the id becomes "0", so a later delete in this session targets id 0.
			lblID.Text = "0";
			productLst.ClearSelected();
			WinFrmExpirationDateSchedule1.UCDays.STR_HINMEI = "";
		}
		catch (Exception)
		{
			throw;
		}
	}

	private void frmEVT_FormClosed(object sender, FormClosedEventArgs e)
	{
		// Cleared so the next opening of the form does not prefill the fields.
		WinFrmExpirationDateSchedule1.UCDays.STR_HINMEI = "";
	}

	/// <summary>
	/// Each katakana button follows the same pattern: it sets the key and reloads the list.
	/// </summary>
	private void BtnA_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "ア";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnKa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "カ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnSa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "サ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnTa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "タ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnNa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "ナ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnHa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "ハ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnMa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "マ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnYa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "ヤ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnRa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "ラ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnWa_Click(object sender, EventArgs e)
	{
		KEY_FOODS = "ワ";
		HinmeiDB(KEY_FOODS);
	}

	private void BtnEVT_Exit_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	private void Label1_Click(object sender, EventArgs e)
	{
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds and wires all controls. lblID and dayLbl are hidden, and the memo is limited to 100
	/// characters.
	/// </summary>
	private void InitializeComponent()
	{
        productLst = new ListBox();
        productTxt = new TextBox();
        addBtn = new Button();
        delBtn = new Button();
        lblID = new Label();
        btnA = new Button();
        btnKa = new Button();
        flowLayoutPanel1 = new FlowLayoutPanel();
        btnSa = new Button();
        btnTa = new Button();
        btnNa = new Button();
        btnHa = new Button();
        btnMa = new Button();
        btnYa = new Button();
        btnRa = new Button();
        btnWa = new Button();
        dayLbl = new Label();
        exitBtnEVT = new Button();
        label1 = new Label();
        label2 = new Label();
        purchaseDtp = new DateTimePicker();
        memoTxt = new TextBox();
        label3 = new Label();
        label4 = new Label();
        expirationDTP = new DateTimePicker();
        flowLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // productLst
        // 
        productLst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        productLst.BorderStyle = BorderStyle.FixedSingle;
        productLst.Font = new Font("Yu Gothic UI", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 128);
        productLst.FormattingEnabled = true;
        productLst.HorizontalExtent = 2;
        productLst.Location = new Point(14, 179);
        productLst.Margin = new Padding(4);
        productLst.MultiColumn = true;
        productLst.Name = "productLst";
        productLst.Size = new Size(467, 302);
        productLst.TabIndex = 0;
        productLst.SelectedIndexChanged += LstHinmei_SelectedIndexChanged;
        // 
        // productTxt
        // 
        productTxt.Font = new Font("Yu Gothic UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 128);
        productTxt.Location = new Point(75, 83);
        productTxt.Margin = new Padding(4);
        productTxt.Name = "productTxt";
        productTxt.Size = new Size(217, 29);
        productTxt.TabIndex = 1;
        // 
        // addBtn
        // 
        addBtn.FlatStyle = FlatStyle.Popup;
        addBtn.Font = new Font("Yu Gothic UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 128);
        addBtn.Location = new Point(300, 78);
        addBtn.Margin = new Padding(4);
        addBtn.Name = "addBtn";
        addBtn.Size = new Size(75, 38);
        addBtn.TabIndex = 2;
        addBtn.Text = "追加";
        addBtn.UseVisualStyleBackColor = true;
        addBtn.Click += BtnAdd_Click;
        // 
        // delBtn
        // 
        delBtn.FlatStyle = FlatStyle.Popup;
        delBtn.Font = new Font("Yu Gothic UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 128);
        delBtn.Location = new Point(406, 78);
        delBtn.Margin = new Padding(4);
        delBtn.Name = "delBtn";
        delBtn.Size = new Size(75, 38);
        delBtn.TabIndex = 3;
        delBtn.Text = "削除";
        delBtn.UseVisualStyleBackColor = true;
        delBtn.Click += BtnDel_Click;
        // 
        // lblID
        // 
        lblID.AutoSize = true;
        lblID.Location = new Point(350, 47);
        lblID.Name = "lblID";
        lblID.Size = new Size(25, 20);
        lblID.TabIndex = 4;
        lblID.Text = "00";
        lblID.Visible = false;
        // 
        // btnA
        // 
        btnA.FlatStyle = FlatStyle.Flat;
        btnA.Location = new Point(5, 5);
        btnA.Margin = new Padding(5);
        btnA.Name = "btnA";
        btnA.Padding = new Padding(2);
        btnA.Size = new Size(36, 38);
        btnA.TabIndex = 5;
        btnA.Text = "ア";
        btnA.UseVisualStyleBackColor = true;
        btnA.Click += BtnA_Click;
        // 
        // btnKa
        // 
        btnKa.FlatStyle = FlatStyle.Flat;
        btnKa.Location = new Point(51, 5);
        btnKa.Margin = new Padding(5);
        btnKa.Name = "btnKa";
        btnKa.Padding = new Padding(2);
        btnKa.Size = new Size(36, 38);
        btnKa.TabIndex = 6;
        btnKa.Text = "カ";
        btnKa.UseVisualStyleBackColor = true;
        btnKa.Click += BtnKa_Click;
        // 
        // flowLayoutPanel1
        // 
        flowLayoutPanel1.Controls.Add(btnA);
        flowLayoutPanel1.Controls.Add(btnKa);
        flowLayoutPanel1.Controls.Add(btnSa);
        flowLayoutPanel1.Controls.Add(btnTa);
        flowLayoutPanel1.Controls.Add(btnNa);
        flowLayoutPanel1.Controls.Add(btnHa);
        flowLayoutPanel1.Controls.Add(btnMa);
        flowLayoutPanel1.Controls.Add(btnYa);
        flowLayoutPanel1.Controls.Add(btnRa);
        flowLayoutPanel1.Controls.Add(btnWa);
        flowLayoutPanel1.Location = new Point(12, 123);
        flowLayoutPanel1.Name = "flowLayoutPanel1";
        flowLayoutPanel1.Size = new Size(467, 49);
        flowLayoutPanel1.TabIndex = 7;
        // 
        // btnSa
        // 
        btnSa.FlatStyle = FlatStyle.Flat;
        btnSa.Location = new Point(97, 5);
        btnSa.Margin = new Padding(5);
        btnSa.Name = "btnSa";
        btnSa.Padding = new Padding(2);
        btnSa.Size = new Size(36, 38);
        btnSa.TabIndex = 7;
        btnSa.Text = "サ";
        btnSa.UseVisualStyleBackColor = true;
        btnSa.Click += BtnSa_Click;
        // 
        // btnTa
        // 
        btnTa.FlatStyle = FlatStyle.Flat;
        btnTa.Location = new Point(143, 5);
        btnTa.Margin = new Padding(5);
        btnTa.Name = "btnTa";
        btnTa.Padding = new Padding(2);
        btnTa.Size = new Size(36, 38);
        btnTa.TabIndex = 8;
        btnTa.Text = "タ";
        btnTa.UseVisualStyleBackColor = true;
        btnTa.Click += BtnTa_Click;
        // 
        // btnNa
        // 
        btnNa.FlatStyle = FlatStyle.Flat;
        btnNa.Location = new Point(189, 5);
        btnNa.Margin = new Padding(5);
        btnNa.Name = "btnNa";
        btnNa.Padding = new Padding(2);
        btnNa.Size = new Size(36, 38);
        btnNa.TabIndex = 9;
        btnNa.Text = "ナ";
        btnNa.UseVisualStyleBackColor = true;
        btnNa.Click += BtnNa_Click;
        // 
        // btnHa
        // 
        btnHa.FlatStyle = FlatStyle.Flat;
        btnHa.Location = new Point(235, 5);
        btnHa.Margin = new Padding(5);
        btnHa.Name = "btnHa";
        btnHa.Padding = new Padding(2);
        btnHa.Size = new Size(36, 38);
        btnHa.TabIndex = 10;
        btnHa.Text = "ハ";
        btnHa.UseVisualStyleBackColor = true;
        btnHa.Click += BtnHa_Click;
        // 
        // btnMa
        // 
        btnMa.FlatStyle = FlatStyle.Flat;
        btnMa.Location = new Point(281, 5);
        btnMa.Margin = new Padding(5);
        btnMa.Name = "btnMa";
        btnMa.Padding = new Padding(2);
        btnMa.Size = new Size(36, 38);
        btnMa.TabIndex = 11;
        btnMa.Text = "マ";
        btnMa.UseVisualStyleBackColor = true;
        btnMa.Click += BtnMa_Click;
        // 
        // btnYa
        // 
        btnYa.FlatStyle = FlatStyle.Flat;
        btnYa.Location = new Point(327, 5);
        btnYa.Margin = new Padding(5);
        btnYa.Name = "btnYa";
        btnYa.Padding = new Padding(2);
        btnYa.Size = new Size(36, 38);
        btnYa.TabIndex = 12;
        btnYa.Text = "ヤ";
        btnYa.UseVisualStyleBackColor = true;
        btnYa.Click += BtnYa_Click;
        // 
        // btnRa
        // 
        btnRa.FlatStyle = FlatStyle.Flat;
        btnRa.Location = new Point(373, 5);
        btnRa.Margin = new Padding(5);
        btnRa.Name = "btnRa";
        btnRa.Padding = new Padding(2);
        btnRa.Size = new Size(36, 38);
        btnRa.TabIndex = 13;
        btnRa.Text = "ラ";
        btnRa.UseVisualStyleBackColor = true;
        btnRa.Click += BtnRa_Click;
        // 
        // btnWa
        // 
        btnWa.FlatStyle = FlatStyle.Flat;
        btnWa.Location = new Point(419, 5);
        btnWa.Margin = new Padding(5);
        btnWa.Name = "btnWa";
        btnWa.Padding = new Padding(2);
        btnWa.Size = new Size(36, 38);
        btnWa.TabIndex = 14;
        btnWa.Text = "ワ";
        btnWa.UseVisualStyleBackColor = true;
        btnWa.Click += BtnWa_Click;
        // 
        // dayLbl
        // 
        dayLbl.AutoSize = true;
        dayLbl.Location = new Point(317, 6);
        dayLbl.Name = "dayLbl";
        dayLbl.Size = new Size(33, 20);
        dayLbl.TabIndex = 8;
        dayLbl.Text = "000";
        dayLbl.Visible = false;
        // 
        // exitBtnEVT
        // 
        exitBtnEVT.FlatStyle = FlatStyle.Popup;
        exitBtnEVT.Font = new Font("Yu Gothic UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 128);
        exitBtnEVT.Location = new Point(404, 2);
        exitBtnEVT.Margin = new Padding(4);
        exitBtnEVT.Name = "exitBtnEVT";
        exitBtnEVT.Size = new Size(75, 38);
        exitBtnEVT.TabIndex = 9;
        exitBtnEVT.Text = "閉じる";
        exitBtnEVT.UseVisualStyleBackColor = true;
        exitBtnEVT.Click += BtnEVT_Exit_Click;
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Location = new Point(12, 6);
        label1.Name = "label1";
        label1.Size = new Size(84, 20);
        label1.TabIndex = 10;
        label1.Text = "賞味期限：";
        label1.Click += Label1_Click;
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.Location = new Point(27, 47);
        label2.Name = "label2";
        label2.Size = new Size(69, 20);
        label2.TabIndex = 11;
        label2.Text = "購入日：";
        // 
        // purchaseDtp
        // 
        purchaseDtp.Format = DateTimePickerFormat.Short;
        purchaseDtp.Location = new Point(129, 42);
        purchaseDtp.Name = "purchaseDtp";
        purchaseDtp.Size = new Size(180, 27);
        purchaseDtp.TabIndex = 12;
        // 
        // memoTxt
        // 
        memoTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        memoTxt.BorderStyle = BorderStyle.None;
        memoTxt.ImeMode = ImeMode.Hiragana;
        memoTxt.Location = new Point(12, 524);
        memoTxt.MaxLength = 100;
        memoTxt.Multiline = true;
        memoTxt.Name = "memoTxt";
        memoTxt.Size = new Size(467, 85);
        memoTxt.TabIndex = 13;
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.Location = new Point(14, 87);
        label3.Name = "label3";
        label3.Size = new Size(54, 20);
        label3.TabIndex = 14;
        label3.Text = "品名：";
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.Location = new Point(12, 501);
        label4.Name = "label4";
        label4.Size = new Size(46, 20);
        label4.TabIndex = 15;
        label4.Text = "メモ：";
        // 
        // expirationDTP
        // 
        expirationDTP.Format = DateTimePickerFormat.Short;
        expirationDTP.Location = new Point(129, 6);
        expirationDTP.Name = "expirationDTP";
        expirationDTP.Size = new Size(180, 27);
        expirationDTP.TabIndex = 17;
        // 
        // frmEVT
        // 
        AutoScaleDimensions = new SizeF(8F, 20F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.AliceBlue;
        ClientSize = new Size(500, 632);
        Controls.Add(expirationDTP);
        Controls.Add(label4);
        Controls.Add(label3);
        Controls.Add(memoTxt);
        Controls.Add(purchaseDtp);
        Controls.Add(label2);
        Controls.Add(label1);
        Controls.Add(exitBtnEVT);
        Controls.Add(dayLbl);
        Controls.Add(flowLayoutPanel1);
        Controls.Add(lblID);
        Controls.Add(delBtn);
        Controls.Add(addBtn);
        Controls.Add(productTxt);
        Controls.Add(productLst);
        FormBorderStyle = FormBorderStyle.None;
        Margin = new Padding(4);
        Name = "frmEVT";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "frmEVT";
        FormClosed += frmEVT_FormClosed;
        Load += FrmEVT_Load;
        flowLayoutPanel1.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
    #region メンバイベント
    /// <summary>
    /// Stays null unless components are added to it, which is why Dispose checks it first.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;
	private ListBox productLst;
	private TextBox productTxt;
	private Button addBtn;
	private Button delBtn;
	private Label lblID;
	private Button btnA;
	private Button btnKa;
	private FlowLayoutPanel flowLayoutPanel1;
	private Button btnSa;
	private Button btnTa;
	private Button btnNa;
	private Button btnHa;
	private Button btnMa;
	private Button btnYa;
	private Button btnRa;
	private Button btnWa;
	private Label dayLbl;
	private Button exitBtnEVT;
	private Label label1;
	private Label label2;
	private DateTimePicker purchaseDtp;
	private TextBox memoTxt;
	private Label label3;
	private Label label4;
	private DateTimePicker expirationDTP;
	#endregion
}
