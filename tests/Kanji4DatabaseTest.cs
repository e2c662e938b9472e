/*
 * Opens the database in the test's base directory read-only and checks it against what the screens
 * expect. One connection and one command are reused for three queries in turn: the word table's
 * rows, the result table's column types, and the result table's row count. Each reader is disposed
 * before the next command text is set.
 */
namespace TortaVo {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using Microsoft.Data.Sqlite;
  using Xunit;

  /// <summary>
  /// 同梱データベース（Resources\Kanji4.bribera）に各画面が読み書きする表と列があるか
  /// </summary>
  public class Kanji4DatabaseTest {
    [Fact]
    public void ShippedDatabaseHoldsWhatTheScreensUse() {
      string path = Path.Combine(AppContext.BaseDirectory, "Kanji4.bribera");
      // Read-only mode keeps this check from changing the file it inspects.
      using (var conn = new SqliteConnection("Data Source=" + path + ";Mode=ReadOnly")) {
        conn.Open();
        var cmd = conn.CreateCommand();

        // T_Main: GetK4 が読む列。単語は２～４文字（W0_Main.GetStrings）、読みと意味があり、出題回数は０
        cmd.CommandText = "SELECT Id, Word, Reading, Synonym, Meaning, Repeat FROM T_Main";
        int words = 0;
        using (var rdr = cmd.ExecuteReader()) {
          while (rdr.Read()) {
            words++;
            string word = rdr.GetString(1);
            Assert.InRange(word.Length, 2, 4);
            Assert.NotEqual(string.Empty, rdr.GetString(2));
            Assert.NotEqual(string.Empty, rdr.GetString(4));
            Assert.Equal(0, rdr.GetInt32(5));
          }
        }
        // Without this check, an empty table would pass every per-row check above.
        Assert.True(0 < words);

        // T_Result: AddResult が書く５列。日付と時刻は文字列のまま（W3_History が表示する）
        cmd.CommandText = "SELECT name, type FROM pragma_table_info('T_Result')";
        var types = new Dictionary<string, string>();
        using (var rdr = cmd.ExecuteReader()) {
          while (rdr.Read()) { types[rdr.GetString(0)] = rdr.GetString(1); }
        }
        foreach (string clm in new[] { "Id", "PlayNum", "Result" }) {
          Assert.True(types.ContainsKey(clm), clm);
        }
        // A missing column throws KeyNotFoundException here rather than failing the assertion.
        Assert.Equal("TEXT", types["PlayDate"]);
        Assert.Equal("TEXT", types["PlayTime"]);

        cmd.CommandText = "SELECT COUNT(*) FROM T_Result";
        // SQLite returns COUNT(*) as a 64-bit integer, which is why it is cast to long and
        // compared with 0L.
        Assert.Equal(0L, (long)cmd.ExecuteScalar());
      }
    }
  }
}
