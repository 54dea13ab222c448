/*
 * Works frmEVT as a user would. Each test opens it from a calendar day or entry and drives its
 * kana buttons, product list, pickers and buttons inside a Modal step. The step copies what the
 * dialog shows into locals and closes it with exitBtnEVT. Assertions run after Modal returns, on
 * those locals, on the stored tblEvent rows and on what the calendar lists afterward.
 */
using System.Data;
using WinFrmExpirationDateSchedule1;
using WpfZaiko;
using Xunit;

namespace WinFrmCalender.Tests;

public class EntryDialogTests : Ui
{
	/// <summary>
	/// Returns the names as the product list displays them, not the row objects behind them.
	/// </summary>
	static string[] Products(Form evt) => Shown(Find<ListBox>(evt, "productLst"));

	static void Click(Control evt, string button) => Find<Button>(evt, button).PerformClick();

	/// <summary>
	/// Returns every stored entry in insertion order (readTableT mode 3).
	/// </summary>
	static DataRow[] Stored() => new Class_sysdataSQLite().readTableT(EventDb, "tblEvent", 3).Rows.Cast<DataRow>().ToArray();

	[Fact]
	public void KanaButtonsShowTheirRowAndAnEmptyRowKeepsTheList()
	{
		// Three catalogue rows are removed by id first; the lists asserted below are what remains.
		foreach (int id in new[] { 38, 39, 40 })
			Modal(() => new Class_sysdataSQLite().DeleteTable(FoodsDb, "foodsTbl", id));
		Start();
		string[] opened = null, ka = null, wa = null;
		string kaName = null;
		Modal(() => Click(Day(1), "dayBtn"), evt =>
		{
			opened = Products(evt);
			Click(evt, "btnKa");
			ka = Products(evt);
			kaName = Find<TextBox>(evt, "productTxt").Text;
			Click(evt, "btnWa");
			wa = Products(evt);
			Click(evt, "exitBtnEVT");
		});
		// The dialog opens on the ア row. btnKa switches to the カ row and puts its first product in
		// productTxt. btnWa leaves the カ list shown.
		Assert.Equal(new[] { "アイスクリーム", "いちご", "うどん", "えのき", "オレンジ" }, opened);
		Assert.Equal(new[] { "キャベツ", "牛乳", "ケチャップ", "こんにゃく" }, ka);
		Assert.Equal("キャベツ", kaName);
		Assert.Equal(ka, wa);
	}

	[Fact]
	public void PickingProductFillsNameAndResetsPurchaseDateAndMemo()
	{
		Start();
		string product = null, memo = null;
		DateTime purchase = default;
		Modal(() => Click(Day(1), "dayBtn"), evt =>
		{
			Find<DateTimePicker>(evt, "purchaseDtp").Value = new DateTime(2020, 1, 1);
			Find<TextBox>(evt, "memoTxt").Text = "古いメモ";
			// Index 1 of the opening ア list is いちご. Picking it also resets purchaseDtp to today
			// and clears the memo set above.
			Find<ListBox>(evt, "productLst").SelectedIndex = 1;
			product = Find<TextBox>(evt, "productTxt").Text;
			purchase = Find<DateTimePicker>(evt, "purchaseDtp").Value.Date;
			memo = Find<TextBox>(evt, "memoTxt").Text;
			Click(evt, "exitBtnEVT");
		});
		Assert.Equal("いちご", product);
		Assert.Equal(Today, purchase);
		Assert.Equal("", memo);
	}

	[Fact]
	public void AddStoresTheEntryAndTheCalendarListsIt()
	{
		Start();
		int boxes = 0;
		Modal(() => Click(Day(5), "dayBtn"), evt =>
		{
			Click(evt, "btnNa");
			Find<ListBox>(evt, "productLst").SelectedIndex = 0;
			Find<DateTimePicker>(evt, "purchaseDtp").Value = new DateTime(Today.Year, Today.Month, 2);
			Find<TextBox>(evt, "memoTxt").Text = "冷蔵";
			// The nested Modal closes the box that addBtn shows. Meanwhile the outer timer's busy
			// flag keeps this step from running again.
			boxes = Modal(() => Click(evt, "addBtn"));
			Click(evt, "exitBtnEVT");
		});
		Assert.Equal(1, boxes);
		DataRow row = Assert.Single(Stored());
		Assert.Equal(new object[] { Date(5), "納豆", Date(2), "冷蔵" }, new[] { row["ExpirationDate"], row["event"], row["PurchaseDate"], row["memo"] });
		// The 5th lists 納豆 because OpenEVT reads the month again after the dialog closes.
		Assert.Equal(new[] { "納豆" }, Listed(Day(5)));
	}

	[Fact]
	public void DeleteRemovesTheOpenedEntryAndClearsTheDialog()
	{
		AddEvent(Date(13), "卵", Date(1), "");
		int kept = AddEvent(Date(13), "牛乳", Date(1), "");
		Start();
		int boxes = 0;
		string product = null, id = null, hinmei = null;
		int selected = 0;
		Modal(() => Find<ListBox>(Day(13), "eventLst").SelectedIndex = 0, evt =>
		{
			// Index 0 opened 卵. Deleting it must leave only the 牛乳 row, with its id unchanged.
			boxes = Modal(() => Click(evt, "delBtn"));
			product = Find<TextBox>(evt, "productTxt").Text;
			id = Find<Label>(evt, "lblID").Text;
			selected = Find<ListBox>(evt, "productLst").SelectedIndex;
			hinmei = UCDays.STR_HINMEI;
			Click(evt, "exitBtnEVT");
		});
		Assert.Equal(1, boxes);
		Assert.Equal(kept, Convert.ToInt32(Assert.Single(Stored())["id"]));
		// After the delete, the dialog reads as a new entry: empty name, id 0, no product selected
		// and STR_HINMEI cleared.
		Assert.Equal(new[] { "", "0", "" }, new[] { product, id, hinmei });
		Assert.Equal(-1, selected);
		Assert.Equal(new[] { "牛乳" }, Listed(Day(13)));
	}

	[Fact]
	public void CloseButtonClosesTheDialogAndForgetsTheEntry()
	{
		AddEvent(Date(13), "卵", Date(1), "");
		Start();
		bool open = true;
		Modal(() => Find<ListBox>(Day(13), "eventLst").SelectedIndex = 0, evt =>
		{
			Assert.Equal("卵", UCDays.STR_HINMEI);
			Click(evt, "exitBtnEVT");
			// The form is hidden as soon as the close click returns. After Modal, no frmEVT
			// remains in OpenForms and the opened entry's name is cleared.
			open = evt.Visible;
		});
		Assert.False(open);
		Assert.Equal("", UCDays.STR_HINMEI);
		Assert.Empty(Application.OpenForms.OfType<frmEVT>());
	}
}
