/*
 * Shows today's results as a scrolling list of rows. When the window loads, GetListR4 reads
 * today's T_Result rows joined to T_Main, newest first, into Result4 objects. ShowResCanvas then
 * turns each one into a ResCanvas row stacked on cvsMain. Clicking a row opens W2_Meaning as a
 * modal dialog for that row's word.
 */
namespace TortaVo {
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SQLite;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;

  public partial class W1_Result : Window {
    /// <summary>
    /// One 840 by 60 row with three coloured cells side by side: the number in 70 px, the word
    /// wrapped in 『』 in 190 px, and the result in 150 px.
    /// </summary>
    private class ResCanvas : Canvas {
      //==============================
      // 定数
      //==============================
      private const int FONTSIZE_TB = 30;
      private const int LEFT_TB     = 5;
      private const int TOP_TB      = 10;
      //==============================
      // パブリック変数
      //==============================
      private Result4 _res4;
      //==============================
      // プライベート変数
      //==============================
      private readonly Brush BRS1 = new SolidColorBrush(Color.FromArgb(255, 192, 255, 255));
      private readonly Brush BRS2 = new SolidColorBrush(Color.FromArgb(255, 255, 255, 192));
      private readonly Brush BRS_LTR = new SolidColorBrush(Colors.Black);
      //==============================
      // コンストラクタ
      //==============================
      public ResCanvas(Result4 vres) {
        _res4 = vres;
        InitializeClass();
      }

      //==============================
      // パブリックプロパティ
      //==============================
      public Kanji4 K4 {
        get { return _res4.K4; }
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
        Canvas cnv = GetCanvas(70, BRS1);
        sp.Children.Add(cnv);
        // Right-aligned texts use SetRight, so numbers and results line up by their right edge, 7
        // and 15 px inside their cells.
        TextBlock tbk = GetTextBlockR(_res4.Num.ToString(), 7);
        cnv.Children.Add(tbk);
        cnv = GetCanvas(190, BRS2);
        sp.Children.Add(cnv);
        tbk = GetTextBlockL("『" + _res4.K4.Word + "』", LEFT_TB);
        cnv.Children.Add(tbk);
        cnv = GetCanvas(150, BRS1);
        sp.Children.Add(cnv);
        tbk = GetTextBlockR(_res4.Result, 15);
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
        tbk.FontSize   = FONTSIZE_TB;
        tbk.Foreground = BRS_LTR;
        tbk.FontFamily = CC.FNTFAM;
        tbk.Text       = vtext;
        SetLeft(tbk, vleft);
        SetTop(tbk, TOP_TB);
        return tbk;
      }

      private TextBlock GetTextBlockR(string vtext, double vright) {
        TextBlock tbk = new TextBlock();
        tbk.FontSize   = FONTSIZE_TB;
        tbk.Foreground = BRS_LTR;
        tbk.FontFamily = CC.FNTFAM;
        tbk.Text       = vtext;
        SetRight(tbk, vright);
        SetTop(tbk, TOP_TB);
        return tbk;
      }
    }

    //==============================
    // コンストラクタ
    //==============================
    public W1_Result() {
      InitializeComponent();
      // Handlers are wired after InitializeComponent because btnBack exists only once the XAML has
      // been loaded.
      PutEventHandler();
    }

    //==============================
    // プライベートメソッド
    //==============================
    private void PutEventHandler() {
      this.Loaded += new RoutedEventHandler(Window_Loaded);
      btnBack.Click += new RoutedEventHandler(btnBack_Click);
    }

    // 戻るボタンを押下したとき
    private void btnBack_Click(object sender, RoutedEventArgs e) {
      this.Close();
    }

    // ResCanvasがMouseDownされたとき
    private void ResCanvas_MouseDown(object sender, MouseButtonEventArgs e) {
      // The cast holds because this handler is attached only to ResCanvas rows. ShowDialog blocks
      // until the meaning window closes.
      W2_Meaning wnd = new W2_Meaning(((ResCanvas)sender).K4);
      wnd.ShowDialog();
      wnd = null;
    }

    // ウィンドウをロードしたとき
    private void Window_Loaded(object sender, RoutedEventArgs e) {
      InitializeWindow();
    }

    private List<Result4> GetListR4() {
      List<Result4> list = new List<Result4>();
      using (SQLiteConnection conn = new SQLiteConnection(CC.CNST)) {
        // The outer join keeps results whose Id has no T_Main row. Their Word, Reading and Meaning
        // come back as DBNull, which ToString turns into empty strings.
        string sql = "SELECT A.Id, B.Word, B.Reading, B.Meaning, A.Result"
                   + " FROM " + CC.T_RSLT + " A"
                   + " LEFT OUTER JOIN " + CC.T_MAIN + " B"
                   + " ON A.Id = B.Id"
                   + " WHERE A.PlayDate = @PlayDate"
                   + " ORDER BY A.PlayTime DESC";
        using (var da = new SQLiteDataAdapter(sql, conn)) {
          // Only rows whose PlayDate text equals today's local date in yyyy-MM-dd form are
          // returned, so stored dates must use that same format.
          da.SelectCommand.Parameters.AddWithValue("@PlayDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
          DataTable dtbl = new DataTable();
          da.Fill(dtbl);
          int cnt = dtbl.Rows.Count;
          if (0 < cnt) {
            for (int i = 0; i < cnt; i++) {
              DataRow drow = dtbl.Rows[i];
              Kanji4 k4 = new Kanji4();
              k4.Id      = System.Convert.ToInt32(drow[CC.CLM_ID]);
              k4.Word    = drow[CC.CLM_WRD].ToString();
              k4.Reading = drow[CC.CLM_RDG].ToString();
              k4.Meaning = drow[CC.CLM_MNG].ToString();
              k4.Synonym = string.Empty;
              k4.Repeat  = 0;
              // 連番（当日分のみ）
              int num = (cnt - i) % 1000;
              string result = drow[CC.CLM_RSL].ToString();
              list.Add(new Result4(num, k4, result));
            }
          }
        }
      }
      return list;
    }

    private void InitializeWindow() {
      // 枠線（カラム、列）の色を定義
      gcol0.Background = CC.BRS_BORDER;
      gcol2.Background = CC.BRS_BORDER;
      // 枠線（ロー、行）の色を定義
      grow0.Background = CC.BRS_BORDER;
      grow3.Background = CC.BRS_BORDER;
      // ExitボタンのStyle指定
      CC.SetExitButtonStyle(this, btnBack);
      // 当日の結果を表示
      ShowResCanvas();
    }

    private void ShowResCanvas() {
      List<Result4> list = GetListR4();
      ResCanvas cnv0 = null;
      for (int i = 0; i < list.Count; i++) {
        ResCanvas cnv = new ResCanvas(list[i]);
        Canvas.SetLeft(cnv, 0);
        // Rows are 60 high with a 2 px gap, so row i sits at i*62; the third row is at 124.
        Canvas.SetTop(cnv, i * (cnv.Height + 2));
        cnv.MouseDown += new MouseButtonEventHandler(ResCanvas_MouseDown);
        cvsMain.Children.Add(cnv);
        if (i == list.Count - 1) {
          cnv0 = cnv;
        }
      }
      // Content height runs to the bottom of the last row plus 1, and is 0 when there are no rows.
      // For 10 rows the last row's top is 558, giving 619.
      double height = (cnv0 == null) ? 0 : Canvas.GetTop(cnv0) + cnv0.Height + 1;
      // The canvas is never shorter than the scroll viewer, so it fills the view and scrolls only
      // when the rows overflow it.
      cvsMain.Height = (scrViewer.Height < height) ? height : scrViewer.Height;
    }
  }
}
