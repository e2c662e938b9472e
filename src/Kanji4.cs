/*
 * Carries one word record read from the database: Id, Word, Reading, Synonym, Meaning and Repeat,
 * each a plain get/set property over a private field. Id starts at -1 and the strings start empty,
 * so a new instance returns no null until a caller assigns one.
 */
namespace TortaVo {
  /// <summary>
  /// 漢字
  /// </summary>
  public class Kanji4 {
    //==============================
    // プライベート変数
    //==============================
    private int _id       = -1;
    private int _repeat;
    private string _word  = string.Empty;
    private string _reading  = string.Empty;
    private string _synonym   = string.Empty;
    private string _meaning = string.Empty;
    //==============================
    // コンストラクタ
    //==============================
    public Kanji4() {}
    //==============================
    // プロパティ
    //==============================
    public int Id {
      get { return _id; }
      set { _id = value; }
    }
    public int Repeat {
      get { return _repeat; }
      set { _repeat = value; }
    }
    public string Word {
      get { return _word; }
      set { _word = value; }
    }
    public string Reading {
      get { return _reading; }
      set { _reading = value; }
    }
    public string Synonym {
      get { return _synonym; }
      set { _synonym = value; }
    }
    public string Meaning {
      get { return _meaning; }
      set { _meaning = value; }
    }
  }
}
