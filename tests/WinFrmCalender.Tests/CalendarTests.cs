/*
 * Drives the calendar form through its buttons and day cells and checks what it shows. Each test
 * starts from the databases Ui resets. Entries are stored with AddEvent before Start, so the
 * month's first read already sees them. frmEVT is answered through Modal, because opening it
 * blocks until it closes. Day(n) finds a cell by the name ShowMonth gives it, and a month change
 * disposes the old cells, so it finds only the new ones.
 */
using WinFrmExpirationDateSchedule1;
using WpfZaiko;
using Xunit;

namespace WinFrmCalender.Tests;

public class CalendarTests : Ui
{
	[Fact]
	public void StartsOnCurrentMonthListingEachEntryOnItsDay()
	{
		AddEvent(Date(5), "牛乳", Date(1), "");
		Start();

		Assert.Equal(Today.Year.ToString(), MainFrm.STR_YEAR);
		Assert.Equal(Today.Month.ToString(), MainFrm.STR_MONTH);
		Assert.Equal($"{Today.Year}年{Today.Month}月", Find<Label>(main, "monthLbl").Text);
		// Only the 5th lists the entry; the 6th beside it stays empty.
		Assert.Equal(new[] { "牛乳" }, Listed(Day(5)));
		Assert.Empty(Listed(Day(6)));
	}

	[Fact]
	public void MonthButtonsCrossTheYearEnd()
	{
		Start();
		TableLayoutPanel days = Find<TableLayoutPanel>(main, "daysTbl");
		// This clicks 13 − Month times and lands on January of next year; from May that is eight
		// clicks, June through January.
		for (int i = Today.Month; i <= 12; i++)
			Find<Button>(main, "nextBtn").PerformClick();
		Assert.Equal((Today.Year + 1).ToString(), MainFrm.STR_YEAR);
		Assert.Equal("1", MainFrm.STR_MONTH);

		Find<Button>(main, "prevBtn").PerformClick();
		Assert.Equal(Today.Year.ToString(), MainFrm.STR_YEAR);
		Assert.Equal("12", MainFrm.STR_MONTH);
		// The January cells were disposed, so only December's 31 remain.
		Assert.Equal(31, days.Controls.OfType<UCDays>().Count());
		// The 1st stands under its weekday in the first week; the 8th a week below it.
		int first = (int)new DateTime(Today.Year, 12, 1).DayOfWeek;
		// The 1st sits in the column of its weekday in row 1, below the headings; the 8th is seven
		// cells on, so it sits in the same column one row down.
		Assert.Equal(new TableLayoutPanelCellPosition(first, 1), days.GetCellPosition(Day(1)));
		Assert.Equal(new TableLayoutPanelCellPosition(first, 2), days.GetCellPosition(Day(8)));
	}

	[Fact]
	public void DayClickOpensNewEntryOnThatDay()
	{
		Start();
		DateTime expiration = default;
		string product = null, id = null;
		Modal(() => Find<Button>(Day(13), "dayBtn").PerformClick(), evt =>
		{
			expiration = Find<DateTimePicker>(evt, "expirationDTP").Value.Date;
			product = Find<TextBox>(evt, "productTxt").Text;
			id = Find<Label>(evt, "lblID").Text;
			Find<Button>(evt, "exitBtnEVT").PerformClick();
		});
		// A day click opens a blank entry: the expiration is the 13th of the shown month, the name
		// is empty and the id is 0.
		Assert.Equal(new DateTime(Today.Year, Today.Month, 13), expiration);
		Assert.Equal("", product);
		Assert.Equal("0", id);
	}

	[Fact]
	public void EntryClickOpensThatEntry()
	{
		AddEvent(Date(20), "納豆", Date(1), "冷蔵庫の上段");
		int stored = AddEvent(Date(20), "豆腐", Date(2), "早めに");
		Start();
		string product = null, memo = null, id = null;
		DateTime purchase = default;
		// Setting SelectedIndex raises SelectedIndexChanged, which opens the dialog on the second
		// stored row of the 20th, 豆腐.
		Modal(() => Find<ListBox>(Day(20), "eventLst").SelectedIndex = 1, evt =>
		{
			product = Find<TextBox>(evt, "productTxt").Text;
			purchase = Find<DateTimePicker>(evt, "purchaseDtp").Value.Date;
			memo = Find<TextBox>(evt, "memoTxt").Text;
			id = Find<Label>(evt, "lblID").Text;
			Find<Button>(evt, "exitBtnEVT").PerformClick();
		});
		Assert.Equal("豆腐", product);
		Assert.Equal(new DateTime(Today.Year, Today.Month, 2), purchase);
		Assert.Equal("早めに", memo);
		Assert.Equal(stored.ToString(), id);
	}
}
