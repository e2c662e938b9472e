/*
 * Holds shared constants and static helpers used by the windows. These cover brushes and the font
 * for drawing, the SQLite connection string and database path, table and column names for queries,
 * and wrappers around the WPF MessageBox. Column names for Id, Word, Reading, Meaning, Synonym,
 * Repeat and Result come from nameof on Kanji4 and Result4 properties, so renaming one of those
 * properties changes the SQL column it reads. One mutable static, IsWinXP, is read by
 * SetExitButtonStyle to pick an alternate button style.
 */
namespace TortaVo {
  using System;
  using System.Collections.Generic;
  using System.Security.Cryptography;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;

  /// <summary>
  /// Kanji Training 4
  /// 定数・クラスビュー
  /// </summary>
  public class CC {
    //==============================
    // パブリック定数・変数
    //==============================
    public static readonly string NL = Environment.NewLine;
    public static readonly Brush BRS_BORDER = new SolidColorBrush(Colors.Goldenrod);
    public static readonly Brush BRS_DISABL = new SolidColorBrush(Colors.Gray);
    public static readonly FontFamily FNTFAM = new FontFamily("Meiryo");
    // 接続情報
    public static readonly string CNST = "Data Source=" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Clikington\Kanji4\Kanji4.bribera";
    // データベースファイル
    public static readonly string FILE_KNJ = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Clikington\Kanji4\Kanji4.bribera";
    // データベースフォルダ
    public static readonly string FLD_KNJ = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Clikington\Kanji4\";
    //==============================
    // メッセージ用の定数
    //==============================
    public const MessageBoxResult MRSLT_CANCEL = MessageBoxResult.Cancel;
    public const MessageBoxResult MRSLT_OK     = MessageBoxResult.OK;
    // ファイルダイアログのデフォルトパス
    public const string DEF_FLD = @"C:\";
    private  const MessageBoxButton BTN_OK     = MessageBoxButton.OK;
    private  const MessageBoxButton BTN_OKCANCEL = MessageBoxButton.OKCancel;
    public  const string EXC = "EXC";
    private const MessageBoxImage ICON_EXC   = MessageBoxImage.Exclamation;
    public  const string INF = "INF";
    private const MessageBoxImage ICON_INF   = MessageBoxImage.Asterisk;
    private const MessageBoxImage ICON_QTN   = MessageBoxImage.Question;
    public  const string MSG_TTL = "TortaVo";
    public  const System.Windows.Forms.DialogResult RSLT_OK = System.Windows.Forms.DialogResult.OK;
    /// <summary>
    /// Windows（ウィンドウ）が上を基準として下へ移動する大きさ
    /// </summary>
    public const int WIN_TOP = 2;
    //==============================
    // データベース接続用の定数
    //==============================
    public const string CLM_ID     = nameof(Kanji4.Id);
    public const string CLM_MNG    = nameof(Kanji4.Meaning);
    /// <summary>
    /// PlayDate, PlayNum and PlayTime have no matching property, so they are literal strings;
    /// W3_History reads PlayNum and PlayDate through them.
    /// </summary>
    public const string CLM_PDT    = "PlayDate";
    public const string CLM_PNM    = "PlayNum";
    public const string CLM_PTM    = "PlayTime";
    public const string CLM_RDG    = nameof(Kanji4.Reading);
    public const string CLM_RPT    = nameof(Kanji4.Repeat);
    public const string CLM_RSL    = nameof(Result4.Result);
    public const string CLM_SNM    = nameof(Kanji4.Synonym);
    public const string CLM_WRD    = nameof(Kanji4.Word);
    public const string T_MAIN     = "T_Main";
    public const string T_RSLT     = "T_Result";

    //==============================
    // パブリック変数
    //==============================
    /// <summary> 実行環境がWindows XPならtrue </summary>
    // 初期化
    public static bool IsWinXP = false;

    //==============================
    // パブリックメソッド
    //==============================
    /// <summary>
    /// メッセージで「Cancel」が押下されているかを返す
    /// </summary>
    public static bool MsgCanceled(string msg) {
      // True only when the user chooses Cancel; OK gives false.
      return (MessageBox.Show(msg, CC.MSG_TTL, BTN_OKCANCEL, ICON_QTN) == MRSLT_CANCEL) ? true : false;
    }

    /// <summary>
    /// defCancel picks the default button, the one Enter activates: Cancel when true, OK when
    /// false. The return rule is the same as in the single-argument overload.
    /// </summary>
    public static bool MsgCanceled(string msg, bool defCancel) {
      return (defCancel)
        ? (MessageBox.Show(msg, CC.MSG_TTL, BTN_OKCANCEL, ICON_QTN, MRSLT_CANCEL) == MRSLT_CANCEL) ? true : false
        : (MessageBox.Show(msg, CC.MSG_TTL, BTN_OKCANCEL, ICON_QTN, MRSLT_OK)     == MRSLT_CANCEL) ? true : false;
    }

    /// <summary>
    /// 引数最大値と同じint配列へ順番をランダムに入れて返す
    /// </summary>
    /// <param name="vmax">例えば 100 はメソッド内で 0～99 の順序に置き換えられる</param>
    public static int[] Rnd(byte vmax) {
      // Zero returns null rather than an empty array, so callers must check for null.
      if (vmax == 0) return null;
      int[] rnd = new int[vmax];
      // al holds the numbers not yet drawn, and each pass removes one, so no value repeats and the
      // result is a permutation of 0 to vmax-1.
      List<int> al = new List<int>();
      for (int i = 0; i < vmax; i++) { al.Add(i); }
      int k = vmax;
      for (; 1 < k; k--) {
        Byte[] rndByte = new Byte[1];
        // 配列の長さすべてに0～255の乱数を格納する
        RNGCryptoServiceProvider rnd_crypto = new RNGCryptoServiceProvider();
        rnd_crypto.GetBytes(rndByte);
        // Scales a byte from 0 to 255 into 0 to k-1, so it is always in range of al's k items.
        // With vmax 3, byte 200 gives 200*3/256 = 2, so rnd[0] = 2 and al becomes [0,1]. Byte 100
        // then gives 100*2/256 = 0, so rnd[1] = 0, and the last slot takes 1, giving [2,0,1].
        int r = rndByte[0] * k / 256;
        rnd[vmax - k] = al[r];
        al.RemoveAt(r);
      }

      // The loop stops at k = 1 with exactly one number left, which fills the last slot. For vmax
      // 1 the loop never runs, and this sets rnd[0] to 0.
      rnd[vmax - k] = al[0];
      return rnd;
    }

    /// <summary>
    /// アポストロフィで挟んで返す
    /// </summary>
    public static string Apo(string item) {
      return "'" + item + "'";
    }

    public static void SetExitButtonStyle(Window vwin, Button vbtn) {
      // The style is swapped only on XP. FindResource searches the window's resources and then the
      // application's, and throws if the key is found nowhere.
      if (CC.IsWinXP) {
        vbtn.Style = (Style)(vwin.FindResource("ExitAppBarButtonStyleXP"));
      }
    }

    /// <summary>
    /// エラーメッセージを表示
    /// </summary>
    public static void ShowMsg(string vmsg) {
      ShowMsg(vmsg, CC.EXC);
    }

    /// <summary>
    /// メッセージを表示
    /// </summary>
    public static void ShowMsg(string vmsg, string vmode) {
      // Any mode other than EXC, not just INF, shows the information icon.
      if (vmode == CC.EXC) {
        MessageBox.Show(vmsg, CC.MSG_TTL, BTN_OK, ICON_EXC);
      } else {
        MessageBox.Show(vmsg, CC.MSG_TTL, BTN_OK, ICON_INF);
      }
    }

  }
}
