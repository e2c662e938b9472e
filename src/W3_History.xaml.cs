/*
 * Lists every recorded result for one word. On load, ShowHistCanvas selects the T_Result rows with
 * the word's Id, ordered by PlayNum, and adds one HistCanvas row per record to cvsMain. The canvas
 * is then sized against the scroll viewer in the same way as in the results window.
 */
namespace TortaVo {
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;
  using System.Data.SQLite;
  using System.Data;

  public partial class W3_History : Window {

    
    /// <summary>
    /// A row 840 by 60 with three cells: the play number right-aligned in 60 px, the date
    /// left-aligned in 200 px, and the result right-aligned in 150 px. The cell colours run pink,
    /// blue, pink.
    /// </summary>
    private class HistCanvas : Canvas {
      //==============================
      // 定数
      //==============================
      private const int FONTSIZE_TB = 30;
      private const int LEFT_TB     = 5;
      private const int TOP_TB      = 10;
      //==============================
      // プライベート変数
      //==============================

      private readonly Brush BRS1 = new SolidColorBrush(Colors.LightPink);
      private readonly Brush BRS2 = new SolidColorBrush(Colors.LightBlue);
      private readonly Brush BRS_LTR = new SolidColorBrush(Colors.Black);
      private int _num;
      private string _date = string.Empty;
      private string _result = string.Empty;
      //==============================
      // コンストラクタ
      //==============================
      public HistCanvas(int vnum, string vdate, string vresult) {
        _num = vnum;
        _date = vdate;
        _result = vresult;
        InitializeClass();
      }


      //==============================
      // プライベートメソッド
      //==============================
      private void InitializeClass() {
        this.Width  = 840;
        this.Height =  60;
        StackPanel sp = new StackPanel();
        sp.Orientation = Orientation.Horizontal;
        SetLeft(sp, 0);
        SetTop(sp, 0);
        this.Children.Add(sp);
        // 回目
        Canvas cnv = GetCanvas(60, BRS1);
        sp.Children.Add(cnv);
        TextBlock tbk = GetTextBlockR(_num.ToString(), 10);
        cnv.Children.Add(tbk);
        // 日付
        cnv = GetCanvas(200, BRS2);
        sp.Children.Add(cnv);
        // The date is shown exactly as its text is stored in PlayDate, with no reformatting.
        tbk = GetTextBlockL(_date, 10);
        cnv.Children.Add(tbk);
        // 結果
        cnv = GetCanvas(150, BRS1);
        sp.Children.Add(cnv);
        tbk = GetTextBlockR(_result, 15);
        cnv.Children.Add(tbk);
      }

      private Canvas GetCanvas(int vwidth, Brush vbrush) {
        Canvas cvs = new Canvas();
        cvs.Width = vwidth;
        cvs.Height = 60;
        cvs.Background = vbrush;
        return cvs;
      }

      private TextBlock GetTextBlockL(string vtext, double vleft) {
        TextBlock tbk = new TextBlock();
        tbk.FontSize = FONTSIZE_TB;
        tbk.Foreground = BRS_LTR;
        tbk.FontFamily = CC.FNTFAM;
        tbk.Text = vtext;
        SetLeft(tbk, vleft);
        SetTop(tbk, TOP_TB);
        return tbk;
      }

      private TextBlock GetTextBlockR(string vtext, double vright) {
        TextBlock tbk = new TextBlock();
        tbk.FontSize = FONTSIZE_TB;
        tbk.Foreground = BRS_LTR;
        tbk.FontFamily = CC.FNTFAM;
        tbk.Text = vtext;
        SetRight(tbk, vright);
        SetTop(tbk, TOP_TB);
        return tbk;
      }
    }
    //==============================
    // クラス変数
    //==============================
		private Kanji4 _k4;

    //==============================
    // コンストラクタ
    //==============================
    public W3_History(Kanji4 vk4) {
      InitializeComponent();
      // _k4 must be set before Loaded fires, since both the title and the Id filter read it.
      _k4 = vk4;
      PutEventHandler();
    }

    //==============================
    // プライベートメソッド
    //==============================
    private void PutEventHandler() {
      this.Loaded    += new RoutedEventHandler(Window_Loaded);
      btnBack.Click  += new RoutedEventHandler(btnBack_Click);
    }

    // 戻るボタンを押下したとき
		private void btnBack_Click(object sender, RoutedEventArgs e) {
      this.Close();
		}

    // ウィンドウをロードしたとき
    private void Window_Loaded(object sender, RoutedEventArgs e) {
      InitializeWindow();
    }

    private void InitializeWindow() {
      pageTitle.Text = "『" + _k4.Word + "』：成績";
      // 枠線（カラム、列）の色を定義
      gcol0.Background = CC.BRS_BORDER;
      gcol2.Background = CC.BRS_BORDER;
      // 枠線（ロー、行）の色を定義
      grow0.Background = CC.BRS_BORDER;
      grow3.Background = CC.BRS_BORDER;
      // ExitボタンのStyle指定
      CC.SetExitButtonStyle(this, btnBack);
      ShowHistCanvas();
    }

    private void ShowHistCanvas() {
      using (SQLiteConnection conn = new SQLiteConnection(CC.CNST)) {
        // SELECT * returns every column, but the loop reads only PlayNum, PlayDate and Result by
        // name, so those columns must exist or the row indexer throws.
        string sql = "SELECT * FROM " + CC.T_RSLT
                   + " WHERE Id = @Id"
                   + " ORDER BY PlayNum";
        using (var da = new SQLiteDataAdapter(sql, conn)) {
          // A word with no recorded results yields an empty table, and the loop adds no rows.
          da.SelectCommand.Parameters.AddWithValue("@Id", _k4.Id);
          DataTable dtbl = new DataTable();
          // Fill opens the connection itself when it is closed and closes it again afterwards, so
          // no explicit Open is needed.
          da.Fill(dtbl);
          HistCanvas cnv0 = null;
          for (int i = 0; i < dtbl.Rows.Count; i++) {
            DataRow drow = dtbl.Rows[i];
            // Play numbers above 999 wrap, so 1005 shows as 5 and the 60 px cell holds at most
            // three digits.
            int num = System.Convert.ToInt32(drow[CC.CLM_PNM]) % 1000;
            string date = drow[CC.CLM_PDT].ToString();
            string result = drow[CC.CLM_RSL].ToString();
            HistCanvas cnv = new HistCanvas(num, date, result);
            Canvas.SetLeft(cnv, 0);
            // Rows stack at i*62, which is 60 px of height plus a 2 px gap.
            Canvas.SetTop(cnv, i * (cnv.Height + 2));
            cvsMain.Children.Add(cnv);
            if (i == dtbl.Rows.Count - 1) {
              cnv0 = cnv;
            }
          }
          // With no rows cnv0 stays null and height is 0, so the canvas takes the scroll viewer's
          // height instead.
          double height = (cnv0 == null) ? 0 : Canvas.GetTop(cnv0) + cnv0.Height + 1;
          cvsMain.Height = (scrViewer.Height < height) ? height : scrViewer.Height;
        }
      }
    }
  }
}
