/*
 * Reads and writes rows of SQLite tables through Microsoft.Data.Sqlite. Each call opens a new
 * connection and disposes it before returning. The read methods build a SELECT from a checked
 * table name, bind any filter value as a parameter and load the rows into a DataTable. The insert
 * and update methods take no row values as arguments; they read them from the static fields of
 * TblEvents and ProductTbl, so a caller must fill those fields first and then call the method.
 * Every public method catches its own exceptions, shows the message in a MessageBox and returns
 * null, so callers check for null rather than catch.
 */
using System;
using System.Data;
using System.Windows.Forms;



namespace WpfZaiko
{
    /// <summary>
    /// Instances carry no state of their own; the row values live in static fields of the nested
    /// structs, so a value set through one caller is seen by every other caller until it is
    /// overwritten.
    /// </summary>
    internal class Class_sysdataSQLite
    {
        //イベント
        public struct TblEvents
        {
            /// <summary>
            /// Staging values for one row of the event table. insertTable writes the four text
            /// fields, and UpDataTable with flg 0 also uses Id to pick the row to change. The
            /// fields are static, so they keep the last values set.
            /// </summary>
            public static int Id;
            public static string ExpirationDate = "";
            public static string Event = "";
            public static string  PurchaseDate = "";
            public static string Memo = "";
        }

        //分類
        public struct ProductTbl
        {
            /// <summary>
            /// Staging values for one row of the product table, used by insertTablePdt and by
            /// UpDataTable with flg 1. Unlike the event insert, id here is written explicitly into
            /// the new row.
            /// </summary>
            public static int id;
            public static int classID;
            public static string classification = "";
            public static string key = "";
            public static string product = "";
        }

        //
        // 全件読み込み
        //
        public DataTable readTableT(string dbPath, string tableName, int flg)
        {
            // dbPath is handed straight to SqliteConnection as its connection string. flg picks
            // the ordering: 0 sorts by ExpirationDate, 1 by PurchaseDate, and 3 adds no ORDER BY,
            // so rows come back in whatever order SQLite returns them. Only those three values
            // assign a query.
            try
            {
                if (string.IsNullOrWhiteSpace(dbPath))
                    throw new ArgumentException("dbPath is required", nameof(dbPath));
                if (string.IsNullOrWhiteSpace(tableName))
                    throw new ArgumentException("tableName is required", nameof(tableName));

                // 既存のテーブル名検証（英数字/アンダースコアのみ）
                foreach (var ch in tableName)
                    if (!char.IsLetterOrDigit(ch) && ch != '_')
                        throw new ArgumentException("Invalid characters in tableName", nameof(tableName));

                // The table name cannot be a parameter, so it is concatenated into the SQL text,
                // and the character check above keeps it to a bare identifier.
                // char.IsLetterOrDigit accepts any Unicode letter, so a kana name passes, while
                // "stock-list" fails at the hyphen.
                DataTable dt = new DataTable();
                using (var con = new Microsoft.Data.Sqlite.SqliteConnection(dbPath))
                {
                    con.Open();
                    using (var cmd = con.CreateCommand())
                    {
                        switch (flg)
                        {
                            case 0:

                                // Example: tableName "Events" with flg 0 gives "SELECT * FROM
                                // Events ORDER BY ExpirationDate". The dates are stored as text by
                                // the insert methods, so this order is chronological only when the
                                // format sorts character by character, such as zero-padded year,
                                // month, day.
                                cmd.CommandText = "SELECT * FROM " + tableName + " ORDER BY ExpirationDate";
                                break;
                            case 1:

                                cmd.CommandText = "SELECT * FROM " + tableName + " ORDER BY PurchaseDate";
                                break;
                            case 3:

                                cmd.CommandText = "SELECT * FROM " + tableName;
                                break;
                        }


                        using (var reader = cmd.ExecuteReader())
                        {
                            // DataTable.Load takes column names and types from the reader, so the
                            // returned table has whatever columns the SQLite table has.
                            dt.Load(reader);
                        }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                // Any failure ends here, including the argument checks above. The user sees the
                // message, and the caller gets null instead of an empty table.
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        //
        // ID指定読み込み
        //
        public DataTable readTableID(string dbPath, string tableName, string d)
        {
            try
            {
                // d is a string even though it is compared with id. A null d is bound as DBNull,
                // and because "id = NULL" is never true in SQL, the result is an empty table
                // rather than an error.
                if (string.IsNullOrWhiteSpace(dbPath))
                    throw new ArgumentException("dbPath is required", nameof(dbPath));
                if (string.IsNullOrWhiteSpace(tableName))
                    throw new ArgumentException("tableName is required", nameof(tableName));

                // 既存のテーブル名検証（英数字/アンダースコアのみ）
                foreach (var ch in tableName)
                    if (!char.IsLetterOrDigit(ch) && ch != '_')
                        throw new ArgumentException("Invalid characters in tableName", nameof(tableName));


                DataTable dt = new DataTable();
                using (var con = new Microsoft.Data.Sqlite.SqliteConnection(dbPath))
                {
                    con.Open();
                    using (var cmd = con.CreateCommand())
                    {
                        cmd.CommandText = "SELECT * FROM " + tableName + " WHERE id = @id";
                        cmd.Parameters.AddWithValue("@id", (object?)d ?? DBNull.Value);
                        // The value of d is sent separately from the SQL text, so it needs no
                        // quoting or escaping.
                        cmd.Prepare();

                        using (var reader = cmd.ExecuteReader())
                        {
                            dt.Load(reader);
                        }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        //
        // 期限日指定読み込み
        //
        public DataTable readTableZ(string dbPath, string tableName, string d)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(dbPath))
                    throw new ArgumentException("dbPath is required", nameof(dbPath));
                if (string.IsNullOrWhiteSpace(tableName))
                    throw new ArgumentException("tableName is required", nameof(tableName));

                // 既存のテーブル名検証（英数字/アンダースコアのみ）
                foreach (var ch in tableName)
                    if (!char.IsLetterOrDigit(ch) && ch != '_')
                        throw new ArgumentException("Invalid characters in tableName", nameof(tableName));


                DataTable dt = new DataTable();
                using (var con = new Microsoft.Data.Sqlite.SqliteConnection(dbPath))
                {
                    con.Open();
                    using (var cmd = con.CreateCommand())
                    {
                        // ExpirationDate is matched by exact equality, so d must be in the same
                        // text form as the stored value. The same day written in another format
                        // returns no rows.
                        cmd.CommandText = "SELECT * FROM " + tableName + " WHERE ExpirationDate = @date";
                        cmd.Parameters.AddWithValue("@date", (object?)d ?? DBNull.Value);
                        cmd.Prepare();

                        using (var reader = cmd.ExecuteReader())
                        {
                            dt.Load(reader);
                        }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        //
        // キー指定読み込み
        //
        public DataTable readTableH(string dbPath, string tableName, string d, string ky)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(dbPath))
                    throw new ArgumentException("dbPath is required", nameof(dbPath));
                if (string.IsNullOrWhiteSpace(tableName))
                    throw new ArgumentException("tableName is required", nameof(tableName));

                // 既存のテーブル名検証（英数字/アンダースコアのみ）
                foreach (var ch in tableName)
                    if (!char.IsLetterOrDigit(ch) && ch != '_')
                        throw new ArgumentException("Invalid characters in tableName", nameof(tableName));


                DataTable dt = new DataTable();
                using (var con = new Microsoft.Data.Sqlite.SqliteConnection(dbPath))
                {
                    con.Open();
                    using (var cmd = con.CreateCommand())
                    {
                        // ky chooses the filter column, either "classID" or "key". Both queries
                        // use the same @key placeholder, so d is bound once after the switch
                        // whichever column was chosen.
                        switch (ky)
                        {
                            case "classID":
                                cmd.CommandText = "SELECT * FROM " + tableName + " WHERE classID = @key";
                                break;
                            case "key":
                                cmd.CommandText = "SELECT * FROM " + tableName + " WHERE key = @key";
                                break;
                        }
                        cmd.Parameters.AddWithValue("@key", (object?)d ?? DBNull.Value);
                        cmd.Prepare();

                        using (var reader = cmd.ExecuteReader())
                        {
                            dt.Load(reader);
                        }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        //
        // 入力
        //
        public DataTable insertTable(string dbPath, string tableName)
        {
            try
            {
                // dt is never filled. On success the caller gets an empty table and on failure
                // null, so the return value only signals whether the insert went through. Unlike
                // the readers, tableName is not checked here, so it must already be a plain
                // identifier.
                DataTable dt = new DataTable();
                using (var con = new Microsoft.Data.Sqlite.SqliteConnection(dbPath))
                {
                    con.Open();
                    Microsoft.Data.Sqlite.SqliteCommand cmd = new Microsoft.Data.Sqlite.SqliteCommand();
                    cmd.Connection = con;

                    // id is left out of the column list, so its value comes from the table's own
                    // definition rather than from TblEvents.Id.
                    cmd.CommandText = "INSERT INTO " + tableName + "(ExpirationDate,event,PurchaseDate,memo) VALUES (@ExpirationDate,@event,@PurchaseDate,@memo)";
                    cmd.Parameters.AddWithValue("@ExpirationDate", Class_sysdataSQLite.TblEvents.ExpirationDate);
                    cmd.Parameters.AddWithValue("@event", Class_sysdataSQLite.TblEvents.Event);
                    cmd.Parameters.AddWithValue("@PurchaseDate", Class_sysdataSQLite.TblEvents.PurchaseDate);
                    cmd.Parameters.AddWithValue("@memo", Class_sysdataSQLite.TblEvents.Memo);


                    cmd.ExecuteNonQuery();
                }
                // The confirmation names the item from TblEvents.Event. It is shown only after
                // ExecuteNonQuery returns without throwing.
                MessageBox.Show("品名：" + TblEvents.Event + "が\n追加されました。");
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        //
        // 入力
        //
        public DataTable insertTablePdt(string dbPath, string tableName)

        {
            try
            {
                DataTable dt = new DataTable();
                using (var con = new Microsoft.Data.Sqlite.SqliteConnection(dbPath))
                {
                    con.Open();
                    Microsoft.Data.Sqlite.SqliteCommand cmd = new Microsoft.Data.Sqlite.SqliteCommand();
                    cmd.Connection = con;

                    // All five columns, including id, come from ProductTbl, so the caller must set
                    // ProductTbl.id to a new value. If the id column is unique, a duplicate makes
                    // ExecuteNonQuery throw, and the outer catch shows the error.
                    cmd.CommandText = "INSERT INTO " + tableName + "(id,classID,classification,key,product) VALUES (@id,@classID,@classification,@key,@product)";
                    cmd.Parameters.AddWithValue("@id", ProductTbl.id);
                    cmd.Parameters.AddWithValue("@classID", ProductTbl.classID);
                    cmd.Parameters.AddWithValue("@classification", ProductTbl.classification);
                    cmd.Parameters.AddWithValue("@key", ProductTbl.key);
                    cmd.Parameters.AddWithValue("@product", ProductTbl.product);


                    cmd.ExecuteNonQuery();
                }
                MessageBox.Show("品名：" + ProductTbl.product + "が\n追加されました。");
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        //
        // 編集
        //
        public DataTable UpDataTable(string dbPath, string tableName, int flg)
        {
            try
            {
                DataTable dt = new DataTable();
                using (var con = new Microsoft.Data.Sqlite.SqliteConnection(dbPath))
                {
                    con.Open();
                    Microsoft.Data.Sqlite.SqliteCommand cmd = new Microsoft.Data.Sqlite.SqliteCommand();
                    cmd.Connection = con;
                    // flg picks which staging struct and column set to write. 0 updates an event
                    // row from TblEvents, keyed by TblEvents.Id. 1 updates a product row from
                    // ProductTbl, keyed by ProductTbl.id. Any other value runs no statement but
                    // still returns the empty table.
                    switch (flg)
                    {
                        case 0:
                            //編集
                            {
                                // identifier は信頼できるソースから来るテーブル名・列名である必要があります。
                                try
                                {
                                    // The "--" starts an SQL line comment that runs only to the
                                    // end of this first line. The verbatim string begins with a
                                    // newline, so SET starts on the next line. Joining these lines
                                    // would comment out the SET clause.
                                    cmd.CommandText = "UPDATE " + tableName + "     -- ExpirationDate,event,PurchaseDate,memo" + @"
                                                SET ExpirationDate = @ExpirationDate,
                                                    event = @event,
                                                    PurchaseDate = @PurchaseDate,
                                                    memo   = @memo
                                              WHERE id = @id; ";

                                    cmd.Parameters.AddWithValue("@id", TblEvents.Id);
                                    cmd.Parameters.AddWithValue("@ExpirationDate", TblEvents.ExpirationDate);
                                    cmd.Parameters.AddWithValue("@event", TblEvents.Event);
                                    cmd.Parameters.AddWithValue("@PurchaseDate", TblEvents.PurchaseDate);
                                    cmd.Parameters.AddWithValue("@memo", TblEvents.Memo);

                                    // The affected-row count from ExecuteNonQuery is not checked,
                                    // so the message below also appears when no row has the given
                                    // id.
                                    cmd.ExecuteNonQuery();

                                    MessageBox.Show("品名：編集されました。");

                                }
                                catch
                                {
                                    // Rethrowing passes the exception on to the outer catch, which
                                    // shows it and returns null.
                                    throw;
                                }
                                break;
                            }
                        case 1:
                            {
                                // identifier は信頼できるソースから来るテーブル名・列名である必要があります。
                                try
                                {
                                    // This has the same shape as case 0, without the SQL comment.
                                    // The ProductTbl fields overwrite the row whose id equals
                                    // ProductTbl.id, and id itself is left unchanged.
                                    cmd.CommandText = "UPDATE " + tableName + "     " + @"
                                                SET classID = @classID,
                                                    classification = @classification,
                                                    key = @key,
                                                    product   = @product
                                              WHERE id = @id; ";

                                    cmd.Parameters.AddWithValue("@id", ProductTbl.id);
                                    cmd.Parameters.AddWithValue("@classID", ProductTbl.classID);
                                    cmd.Parameters.AddWithValue("@classification", ProductTbl.classification);
                                    cmd.Parameters.AddWithValue("@key", ProductTbl.key);
                                    cmd.Parameters.AddWithValue("@product", ProductTbl.product);

                                    cmd.ExecuteNonQuery();

                                    MessageBox.Show("品名：" + ProductTbl.product + "が\n編集されました。");

                                }
                                catch
                                {
                                    throw;
                                }
                                break;
                            }
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        //
        // 削除
        //
        public DataTable DeleteTable(string dbPath, string tableName, int i)
        {

            try
            {
                DataTable dt = new DataTable();

                using (var con = new Microsoft.Data.Sqlite.SqliteConnection(dbPath))
                {
                    con.Open();

                    Microsoft.Data.Sqlite.SqliteCommand cmd = new Microsoft.Data.Sqlite.SqliteCommand();
                    cmd.Connection = con;

                    // identifier は信頼できるソースから来るテーブル名・列名である必要があります。
                    cmd.CommandText = "DELETE FROM " + tableName + @"
                                          WHERE id = @id; ";

                    // The id is bound as an int here, whereas readTableID binds a string, so the
                    // comparison against the id column is numeric.
                    cmd.Parameters.AddWithValue("@id", i);

                    cmd.ExecuteNonQuery();
                }
                // i is a plain int, so there is no null case. Deleting an id that does not exist
                // still runs without error and shows this message, because the affected-row count
                // is ignored.
                MessageBox.Show("ID：" + i.ToString() + "が\n削除されました。");
                return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }





    }

}
