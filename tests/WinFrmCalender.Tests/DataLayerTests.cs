/*
 * Checks Class_sysdataSQLite directly against the event and foods databases that Ui copies in
 * before each test. Entries go in through AddEvent, which reads back the last stored id. Reads are
 * compared by column values in row order. Writes, and reads that fail, run inside Modal because
 * they show a message box. Wherever Modal's count of closed boxes is checked, it is asserted to be
 * 1.
 */
using System.Data;
using Microsoft.Data.Sqlite;
using WpfZaiko;
using Xunit;

namespace WinFrmCalender.Tests;

public class DataLayerTests : Ui
{
	readonly Class_sysdataSQLite sysdata = new();

	/// <summary>
	/// Returns one column's values in row order, so the assertions compare order as well as
	/// content.
	/// </summary>
	static object[] Column(DataTable dt, string name) => dt.Rows.Cast<DataRow>().Select(r => r[name]).ToArray();

	[Fact]
	public void ReadTableTOrdersByExpirationOrPurchaseDateOrAsStored()
	{
		AddEvent("2026/10/01", "卵", "2026/09/01", "");
		AddEvent("2026/09/30", "牛乳", "2026/09/15", "");
		AddEvent("2027/01/05", "味噌", "2026/08/20", "");

		// Mode 0 orders by expiration: 09/30 牛乳, 10/01 卵, 2027/01/05 味噌. Mode 1 orders by purchase
		// date: 08/20 味噌, 09/01 卵, 09/15 牛乳. Mode 3 keeps insertion order.
		Assert.Equal(new[] { "牛乳", "卵", "味噌" }, Column(sysdata.readTableT(EventDb, "tblEvent", 0), "event"));
		Assert.Equal(new[] { "味噌", "卵", "牛乳" }, Column(sysdata.readTableT(EventDb, "tblEvent", 1), "event"));
		Assert.Equal(new[] { "卵", "牛乳", "味噌" }, Column(sysdata.readTableT(EventDb, "tblEvent", 3), "event"));
	}

	[Fact]
	public void ReadTableIDAndZFindRowsByIdAndByExpirationDate()
	{
		AddEvent("2026/12/05", "卵", "2026/12/01", "");
		int id = AddEvent("2026/12/06", "牛乳", "2026/12/01", "冷蔵");
		AddEvent("2026/12/05", "納豆", "2026/12/02", "");

		DataRow row = Assert.Single(sysdata.readTableID(EventDb, "tblEvent", id.ToString()).Rows.Cast<DataRow>());
		Assert.Equal(new object[] { "2026/12/06", "牛乳", "冷蔵" }, new[] { row["ExpirationDate"], row["event"], row["memo"] });
		// The date is matched as the whole yyyy/MM/dd string. The 5th gives both of its rows in
		// stored order; the 7th has no entry and gives an empty table, not null.
		Assert.Equal(new[] { "卵", "納豆" }, Column(sysdata.readTableZ(EventDb, "tblEvent", "2026/12/05"), "event"));
		Assert.Empty(sysdata.readTableZ(EventDb, "tblEvent", "2026/12/07").Rows);
	}

	[Fact]
	public void ReadTableHFindsCatalogueRowsByKanaRowOrClass()
	{
		// The last argument names the column to match, so the same call finds a kana row by key or
		// a class by classID.
		Assert.Equal(new[] { "焼きそば", "ゆず", "ヨーグルト" }, Column(sysdata.readTableH(FoodsDb, "foodsTbl", "ヤ", "key"), "product"));
		Assert.Equal(new[] { "いちご", "オレンジ", "メロン", "ゆず", "りんご" }, Column(sysdata.readTableH(FoodsDb, "foodsTbl", "2", "classID"), "product"));
	}

	[Fact]
	public void InsertTableTakesTheIdFromTheDatabaseAndInsertTablePdtFromTheCaller()
	{
		// Id is set to 99, yet the rows get 1 and 2, so insertTable leaves the numbering to the
		// database.
		Class_sysdataSQLite.TblEvents.Id = 99;
		Assert.Equal(1, AddEvent("2026/12/05", "卵", "2026/12/01", ""));
		Assert.Equal(2, AddEvent("2026/12/05", "牛乳", "2026/12/01", ""));

		// For the catalogue, the caller's id 100 is stored as given, and readTableID then finds
		// it.
		Class_sysdataSQLite.ProductTbl.id = 100;
		Class_sysdataSQLite.ProductTbl.classID = 2;
		Class_sysdataSQLite.ProductTbl.classification = "果物";
		Class_sysdataSQLite.ProductTbl.key = "ハ";
		Class_sysdataSQLite.ProductTbl.product = "バナナ";
		DataTable inserted = null;
		Assert.Equal(1, Modal(() => inserted = sysdata.insertTablePdt(FoodsDb, "foodsTbl")));
		Assert.NotNull(inserted);
		DataRow row = Assert.Single(sysdata.readTableID(FoodsDb, "foodsTbl", "100").Rows.Cast<DataRow>());
		// classID comes back as a long, the type SQLite integers are read as.
		Assert.Equal(new object[] { 2L, "果物", "ハ", "バナナ" }, new[] { row["classID"], row["classification"], row["key"], row["product"] });
	}

	[Fact]
	public void UpDataTableEditsOnlyTheRowWithThatId()
	{
		int edited = AddEvent("2026/12/05", "卵", "2026/12/01", "");
		AddEvent("2026/12/05", "牛乳", "2026/12/01", "");
		using (var con = new SqliteConnection(EventDb))
		{
			con.Open();
			using var cmd = con.CreateCommand();
			// Each UPDATE run on tblEvent leaves one row in edits.
			cmd.CommandText = "CREATE TABLE edits(id INTEGER); CREATE TRIGGER counted AFTER UPDATE ON tblEvent BEGIN INSERT INTO edits VALUES (NEW.id); END";
			cmd.ExecuteNonQuery();
		}
		Class_sysdataSQLite.TblEvents.Id = edited;
		Class_sysdataSQLite.TblEvents.ExpirationDate = "2026/12/20";
		Class_sysdataSQLite.TblEvents.Event = "うずら卵";
		Class_sysdataSQLite.TblEvents.PurchaseDate = "2026/12/03";
		Class_sysdataSQLite.TblEvents.Memo = "十個";
		Assert.Equal(1, Modal(() => Assert.NotNull(sysdata.UpDataTable(EventDb, "tblEvent", 0))));
		// The trigger adds one row per updated row, so a single row in edits shows that the update
		// touched only the row with that id.
		Assert.Single(sysdata.readTableT(EventDb, "edits", 3).Rows);
		// A table name the file lacks gives null and one message box, and no exception escapes.
		Assert.Equal(1, Modal(() => Assert.Null(sysdata.UpDataTable(EventDb, "tblEvents", 0))));
		DataTable events = sysdata.readTableT(EventDb, "tblEvent", 3);
		// Skip(1) drops the id, so only the four stored fields are compared. Row 0 took every new
		// value and row 1 kept its own.
		Assert.Equal(new object[] { "2026/12/20", "うずら卵", "2026/12/03", "十個" }, events.Rows[0].ItemArray.Skip(1).ToArray());
		Assert.Equal(new object[] { "2026/12/05", "牛乳", "2026/12/01", "" }, events.Rows[1].ItemArray.Skip(1).ToArray());

		Class_sysdataSQLite.ProductTbl.id = 6;
		Class_sysdataSQLite.ProductTbl.classID = 1;
		Class_sysdataSQLite.ProductTbl.classification = "野菜";
		Class_sysdataSQLite.ProductTbl.key = "ア";
		Class_sysdataSQLite.ProductTbl.product = "赤キャベツ";
		// Mode 1 edits the foods table. The カ row loses one product, the ア row ends with 赤キャベツ and
		// the count stays 40, so the row with id 6 was rewritten, not added.
		Assert.Equal(1, Modal(() => Assert.NotNull(sysdata.UpDataTable(FoodsDb, "foodsTbl", 1))));
		Assert.Equal(new[] { "アイスクリーム", "いちご", "うどん", "えのき", "オレンジ", "赤キャベツ" }, Column(sysdata.readTableH(FoodsDb, "foodsTbl", "ア", "key"), "product"));
		Assert.Equal(new[] { "牛乳", "ケチャップ", "こんにゃく" }, Column(sysdata.readTableH(FoodsDb, "foodsTbl", "カ", "key"), "product"));
		Assert.Equal(40, sysdata.readTableT(FoodsDb, "foodsTbl", 3).Rows.Count);
	}

	[Fact]
	public void DeleteTableRemovesOnlyThatRow()
	{
		// Deleting id 10 leaves 39 rows, with no row for that id and the サ row still listing its
		// three products.
		Assert.Equal(1, Modal(() => Assert.NotNull(sysdata.DeleteTable(FoodsDb, "foodsTbl", 10))));
		Assert.Empty(sysdata.readTableID(FoodsDb, "foodsTbl", "10").Rows);
		Assert.Equal(new[] { "食パン", "醤油", "セロリ" }, Column(sysdata.readTableH(FoodsDb, "foodsTbl", "サ", "key"), "product"));
		Assert.Equal(39, sysdata.readTableT(FoodsDb, "foodsTbl", 3).Rows.Count);
	}

	[Fact]
	public void TableNameWithOtherCharactersShowsItsMessageAndReturnsNull()
	{
		// Without the check each of these would be valid SQL and read rows.
		const string bad = "tblEvent AS e";
		var reads = new Func<DataTable>[]
		{
			() => sysdata.readTableT(EventDb, bad, 0),
			() => sysdata.readTableID(EventDb, bad, "1"),
			() => sysdata.readTableZ(EventDb, bad, "2026/12/05"),
			() => sysdata.readTableH(FoodsDb, "foodsTbl AS f", "ア", "key"),
		};
		foreach (var read in reads)
		{
			// dt starts non-null, so the later null check proves that read() itself returned null.
			DataTable dt = new();
			// Each rejected name shows one message box before returning.
			Assert.Equal(1, Modal(() => dt = read()));
			Assert.Null(dt);
		}
	}
}
