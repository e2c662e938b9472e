/*
 * Pairs a display number and a result text with the Kanji4 they belong to. All three are set once
 * by the constructor and exposed read-only, and K4 refers to the caller's object rather than a
 * copy.
 */
namespace TortaVo {
  public class Result4 {
    //==============================
    // プライベート変数
    //==============================
    private int _num;
    private Kanji4 _k4;
    private string _result       = string.Empty;
    //==============================
    // コンストラクタ
    //==============================
    public Result4(int vnum, Kanji4 vk4, string vresult) {
      _k4     = vk4;
      _num    = vnum;
      _result = vresult;
    }
    //==============================
    // パブリックプロパティ
    //==============================
    public int Num {get {return _num;}}
    public Kanji4 K4 {get {return _k4;}}
    public string Result {get {return _result;}}
  }
}
