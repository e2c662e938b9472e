/*
 * Shows one word's reading and meaning, passed in as a Kanji4, and offers a button that opens
 * W3_History for the same word.
 */
namespace TortaVo {
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media;

  public partial class W2_Meaning : Window {
    //==============================
    // クラス変数
    //==============================
		private Kanji4 _k4;

    //==============================
    // 定数
    //==============================
    private readonly Brush BRS_MAIN = new SolidColorBrush(Colors.Brown);

    //==============================
    // コンストラクタ
    //==============================
    public W2_Meaning(Kanji4 vk4) {
      InitializeComponent();
      // _k4 is set in the constructor, before Loaded fires, because InitializeWindow reads Word,
      // Reading and Meaning from it.
      _k4 = vk4;
      PutEventHandler();
    }

    //==============================
    // プライベートメソッド
    //==============================
    private void PutEventHandler() {
      this.Loaded    += new RoutedEventHandler(Window_Loaded);
      btnBack.Click  += new RoutedEventHandler(btnBack_Click);
      btnHistory.Click += new RoutedEventHandler(btnHistory_Click);
    }

    // 戻るボタンを押下したとき
		private void btnBack_Click(object sender, RoutedEventArgs e) {
      this.Close();
		}

    // 成績ボタンを押下したとき
		private void btnHistory_Click(object sender, RoutedEventArgs e) {
      W3_History wnd = new W3_History(_k4);
      // The grid is greyed while the modal history window is open. ShowDialog blocks, so the brown
      // background is restored only after that window closes.
      grdMain.Background = CC.BRS_DISABL;
      wnd.ShowDialog();
      wnd = null;
      grdMain.Background = BRS_MAIN;
		}

    // ウィンドウをロードしたとき
    private void Window_Loaded(object sender, RoutedEventArgs e) {
      InitializeWindow();
    }

    private void InitializeWindow() {
      // メインウィンドウの背景色を変更
      grdMain.Background = BRS_MAIN;
      // 枠線（カラム、列）の色を定義
      gcol0.Background = CC.BRS_BORDER;
      gcol2.Background = CC.BRS_BORDER;
      // 枠線（ロー、行）の色を定義
      grow0.Background = CC.BRS_BORDER;
      grow5.Background = CC.BRS_BORDER;
      // ExitボタンのStyle指定
      CC.SetExitButtonStyle(this, btnBack);
      // キャプションを書き込む
      pageTitle.Text = _k4.Word + "（" + _k4.Reading + "）";
      // 意味を取得して書き込む
      tbkMean.Text = _k4.Meaning;
    }
	}
}
