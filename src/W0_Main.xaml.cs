/*
 * Runs a word quiz window. It draws a word from a SQLite table, favouring rows with the lowest
 * Repeat count, spreads the word's characters and two marks over the six faces of a 3D cube that
 * spins and drifts across grdMain, and times the player until the round ends. Loaded calls
 * InitializeWindow, which sizes the window, writes the database file when needed and sets up the
 * 200 ms clock. Each Start then calls GetK4, InitializeState to build the cube and BeginStoryboard
 * to animate it. Answer, Skip and Solution each end a round through AddResult, and _k4, _sb,
 * _element and _ts carry a round's state between these handlers.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

namespace TortaVo
{
    /// <summary>
    /// W0_Main.xaml の相互作用ロジック
    /// </summary>
    public partial class W0_Main : Window
    {
        #region 定数宣言領域

        /// <summary>
        /// Smallest primary screen size, in pixels, for which InitializeWindow shows the play area;
        /// if the screen is smaller in either direction it hides the play area and shows a message.
        /// </summary>
        private const int RES_HOR = 1024;
        private const int RES_VER = 768;

        /// <summary>
        /// Column names of the T_Main and T_Result tables; GetK4 reads the fields of the drawn row
        /// through these names.
        /// </summary>
        private const string CLM_ID = "Id";
        private const string CLM_MNG = "Meaning";
        private const string CLM_PDT = "PlayDate";
        private const string CLM_PNM = "PlayNum";
        private const string CLM_PTM = "PlayTime";
        private const string CLM_RDG = "Reading";
        private const string CLM_RPT = "Repeat";
        private const string CLM_RSL = "Result";
        private const string CLM_SNM = "Synonym";
        private const string CLM_WRD = "Word";
        /// <summary>
        /// Caption the Start button takes after the first round, followed by the Result texts
        /// AddResult logs for a skipped round and for a revealed answer.
        /// </summary>
        private const string STR_NXT = "次 へ";
        private const string STR_SKP = "スキップ";
        private const string STR_SLN = "正解表示";
        private const string T_MAIN = "T_Main";
        private const string T_RSLT = "T_Result";

        #endregion 定数宣言領域

        #region 変数宣言領域(インスタンス変数)

        /// <summary>
        /// Rotation the storyboard animates. InitializeState replaces it every round, which is why
        /// BeginStoryboard registers each new instance under a name not used before.
        /// </summary>
        private AxisAngleRotation3D _angleRotation;
        private DispatcherTimer _dspTimer = new DispatcherTimer();
        /// <summary>
        /// Set when a round starts; dspTimer_Tick turns it into _ts, the elapsed time shown in
        /// tbkTime and logged on a correct answer.
        /// </summary>
        private DateTime _startTime;
        /// <summary>
        /// Cube scale factor, set once in InitializeWindow as 200 / grdMain.ActualWidth, e.g. 0.25
        /// for a grid 800 wide; InitializeState applies it equally on all three axes.
        /// </summary>
        private double _sf;
        /// <summary>
        /// Counter appended to "rot" so each round's rotation gets its own name in _element's name
        /// scope.
        /// </summary>
        private int _rotnum;
        private Kanji4 _k4;
        /// <summary>
        /// Storyboard of the current round: null until the first Start, and left paused after
        /// Solution so that the next Start can detect that round and clear it.
        /// </summary>
        private Storyboard _sb;
        private TimeSpan _ts;
        /// <summary>
        /// Viewport that holds the cube; InitializeState rebuilds it and BeginStoryboard adds it to
        /// grdMain.
        /// </summary>
        private Viewport3D _vp;

        #endregion 変数宣言領域(インスタンス変数)

        #region 変数宣言領域

        /// <summary>
        /// Start times (BT) and per-turn durations (DU) in seconds for the rotation layers;
        /// BeginStoryboard pairs them by index.
        /// </summary>
        private double[] BT = { 0, 10, 20, 30, 40, };
        private double[] DU = { 0.3, 0.5, 1.0, 1.5, 2.0 };
        /// <summary>
        /// Holds the name scope set in InitializeWindow. Storyboard Begin, Stop and Pause are all
        /// called with this element, so the target names are resolved in its scope and the same
        /// element has to be passed to control the running storyboard.
        /// </summary>
        private FrameworkContentElement _element = new FrameworkContentElement();
        private ScaleTransform3D _strans = new ScaleTransform3D(1, 1, 1);
        /// <summary>
        /// A single translate transform kept across rounds; it is registered as both "moveX" and
        /// "moveY", which animate its X and Y offsets separately.
        /// </summary>
        private TranslateTransform3D _translateTransform = new TranslateTransform3D();

        #endregion 変数宣言領域

        #region コンストラクタ

        /// <summary>
        /// Handlers are attached after InitializeComponent because the named controls exist only
        /// once it has run.
        /// </summary>
        public W0_Main()
        {
            this.InitializeComponent();
            this.PutEventHandler();
        }

        #endregion コンストラクタ

        #region イベントハンドラ

        /// <summary>
        /// PutEventHandler()
        /// </summary>
        private void PutEventHandler()
        {
            // Loaded runs InitializeWindow, which reads grdMain.ActualWidth; that value is
            // measured only after layout, so the setup can't run from the constructor.
            this.Loaded += new RoutedEventHandler(this.Window_Loaded);

            this.btnAnswer.Click += new System.Windows.RoutedEventHandler(this.btnAnswer_Click);

            this.Closed += new EventHandler(this.Window_Closed);
            this.btnExit.Click += new System.Windows.RoutedEventHandler(this.btnExit_Click);

            this.btnResult.Click += new System.Windows.RoutedEventHandler(this.btnResult_Click);

            this.btnSkip.Click += new System.Windows.RoutedEventHandler(this.btnSkip_Click);

            this.btnSolution.Click += new System.Windows.RoutedEventHandler(this.btnSolution_Click);

            this.btnStart.Click += new System.Windows.RoutedEventHandler(this.btnStart_Click);

            this.tbxAnswer.GotFocus += new System.Windows.RoutedEventHandler(this.tbxAnswer_GotFocus);
            this.tbxAnswer.KeyDown += new System.Windows.Input.KeyEventHandler(this.tbxAnswer_KeyDown);
            this.tbxAnswer.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.tbxAnswer_TextChanged);

            this.tbxMsg.TextChanged += new System.Windows.Controls.TextChangedEventHandler(this.tbxMsg_TextChanged);
        }

        private void btnAnswer_Click(object sender, RoutedEventArgs e)
        {
            // On a match the round ends as with Skip but logs the elapsed whole seconds. On a miss
            // the round keeps running and focus returns to the answer box, whose GotFocus handler
            // selects the old text so that typing replaces it.
            if (this.CheckAnswer())
            {
                // 正解アニメーションの終了
                this._sb.Stop(this._element);
                this._dspTimer.Stop();

                this.tbxMsg.Text = "正解です";
                this.ClearGrdMain();

                // _ts was last refreshed by the 200 ms tick and is truncated, so 12.9 seconds is
                // logged as "12秒".
                this.AddResult(((int)this._ts.TotalSeconds).ToString() + "秒");

                this.btnSkip.IsEnabled = false;
                this.btnSolution.IsEnabled = false;
                this.btnAnswer.IsEnabled = false;
                this.btnStart.IsEnabled = true;
                this.btnResult.IsEnabled = true;
                this.btnStart.Focus();
            }
            else
            {
                tbxMsg.Text = "不正解です";

                System.Windows.Input.Keyboard.Focus(tbxAnswer);
            }
        }

        /// <summary>
        /// btnExit_Click()
        /// 終了ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnResult_Click(object sender, RoutedEventArgs e)
        {
            // While the modal result window is open, the whole grid takes CC.BRS_DISABL as its
            // background; ShowDialog blocks until the window closes, and then the Navy background
            // is restored.
            W1_Result wnd1 = new W1_Result();

            this.grdWhole.Background = CC.BRS_DISABL;

            wnd1.ShowDialog();
            wnd1 = null;

            this.grdWhole.Background = new SolidColorBrush(Colors.Navy);
            btnStart.Focus();
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            // アニメーションの終了
            this._sb.Stop(this._element);
            this._dspTimer.Stop();

            // Unlike Solution, Skip stops the storyboard and removes the cube at once, so the next
            // Start finds nothing left to clear.
            this.ClearGrdMain();

            this.AddResult(STR_SKP);
            tbxMsg.Clear();
            this.btnSkip.IsEnabled = false;
            this.btnSolution.IsEnabled = false;
            this.btnAnswer.IsEnabled = false;

            this.btnStart.IsEnabled = true;
            this.btnResult.IsEnabled = true;
            this.btnStart.Focus();
        }

        private void btnSolution_Click(object sender, RoutedEventArgs e)
        {
            // Pausing instead of stopping leaves the cube frozen and visible next to the revealed
            // word; btnStart_Click treats a paused storyboard as a finished round and only then
            // stops it and clears the grid.
            this._sb.Pause(this._element);
            this._dspTimer.Stop();

            tbxMsg.Text = "正解は『" + _k4.Word + "』です";

            this.AddResult(STR_SLN);

            this.btnSkip.IsEnabled = false;
            this.btnSolution.IsEnabled = false;
            this.btnAnswer.IsEnabled = false;

            this.btnStart.IsEnabled = true;
            this.btnResult.IsEnabled = true;
            this.btnStart.Focus();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            // The next word is drawn before the previous round is cleared; on the first click _sb
            // is still null, so the paused check is skipped.
            this._k4 = this.GetK4();

            this.tbxAnswer.Clear();

            // pausedは終了扱い
            if (this._sb != null && this._sb.GetIsPaused(this._element))
            {
                this._sb.Stop(this._element);
                this.ClearGrdMain();
                this.tbxMsg.Clear();
            }

            // チェック
            if (0 <= _k4.Id)
            {
                // InitializeState has to run before BeginStoryboard because it creates the
                // rotation and the viewport that BeginStoryboard registers, animates and adds to
                // grdMain.
                this.InitializeState();
                this.BeginStoryboard();
                this.btnStart.Content = STR_NXT;
                this.btnResult.IsEnabled = false;
                this.btnStart.IsEnabled = false;
                this.btnSolution.IsEnabled = true;
                this.btnSkip.IsEnabled = true;
                this.btnAnswer.IsEnabled = true;

                this.tbxAnswer.Clear();
                this.tbxMsg.Clear();
                this.tbxAnswer.Focus();

                // The clock starts only after the cube is animating, so the displayed time covers
                // only the time the player can see it.
                this._startTime = System.DateTime.Now;
                this._dspTimer.Start();
            }

            return;
        }

        /// <summary>
        /// dspTimer_Tick()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dspTimer_Tick(object sender, EventArgs e)
        {
            // Elapsed time is taken from the wall clock at every tick instead of by counting
            // ticks, so a late tick doesn't make the shown time drift.
            this._ts = System.DateTime.Now - this._startTime;
            this.tbkTime.Text = this.GetTimeMsg();
        }

        private void tbxAnswer_GotFocus(object sender, RoutedEventArgs e)
        {
            tbxAnswer.SelectAll();
        }

        /// <summary>
        /// tbxAnswer_KeyDown()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxAnswer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (this.btnAnswer.IsEnabled)
                {
                    // 正解がすぐ隣のため、強制的にフォーカスを回答ボタンに移してしまう
                    this.btnAnswer.Focus();
                }
            }
        }

        /// <summary>
        /// tbxAnswer_TextChanged()
        /// 入力文字が無ければ回答ボタン無効
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxAnswer_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // While Start is enabled no round is running, so the answer button stays off whatever
            // is typed. During a round it is on only when the text holds a non-blank character;
            // for example, "  " keeps it off.
            if (btnStart.IsEnabled)
            {
                btnAnswer.IsEnabled = false;
            }
            else
            {
                btnAnswer.IsEnabled = !(0 == tbxAnswer.Text.Trim().Length);
            }
        }

        /// <summary>
        /// tbxMsg_TextChanged()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbxMsg_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            int leng = tbxMsg.Text.Length;
        }
        #endregion イベントハンドラ

        #region 自作メソッド領域

        /// <summary>
        /// Window_Closed()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Shutdown ends the whole application when this window closes.
            App.Current.Shutdown();
        }

        /// <summary>
        /// Window_Loaded()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.InitializeWindow();
            System.Windows.Input.Keyboard.Focus(btnStart);
        }

        /// <summary>
        /// The trimmed input must equal the word, its synonym or its reading exactly, using
        /// ordinal, case-sensitive string equality. The empty check comes first so that a blank
        /// entry can't match a row whose Synonym or Reading is empty.
        /// </summary>
        private bool CheckAnswer()
        {
            // 入力値
            string inputword = this.tbxAnswer.Text.Trim();

            // 値チェック
            if (0 == inputword.Length) { return false; }

            if (inputword == _k4.Word) { return true; }
            if (inputword == _k4.Synonym) { return true; }
            if (inputword == _k4.Reading) { return true; }

            return false;
        }

        /// <summary>
        /// ExistResultData()
        /// 結果データの有無
        /// </summary>
        /// <returns></returns>
        private bool ExistResultData()
        {
            // The date is formatted as yyyy-MM-dd, the same text AddResult stores in PlayDate, so
            // only rows logged on the current local day count.
            bool result = false;

            using (SQLiteConnection conn = new SQLiteConnection(CC.CNST))
            {
                string strSql = "SELECT Id FROM T_Result WHERE PlayDate = @PlayDate";
                using (SQLiteDataAdapter dAdp = new SQLiteDataAdapter(strSql, conn))
                {
                    dAdp.SelectCommand.Parameters.AddWithValue("@PlayDate", System.DateTime.Now.ToString("yyyy-MM-dd"));

                    DataTable dTbl = new DataTable();
                    dAdp.Fill(dTbl);

                    result = 0 < dTbl.Rows.Count;
                }
            }

            return result;
        }

        /// <summary>
        /// IsWin78()
        /// True 動作環境 Win 7,8,8.1
        /// False XP,Vista
        /// </summary>
        private bool IsWin78()
        {
            // WIN7,WIN8,WIN8.1 以降
            bool result = true;

            // Any major version below 6, and version 6.0, return false; 6.1, 6.2 and any major
            // version above 6 return true.
            OperatingSystem os = Environment.OSVersion;

            int version_major = os.Version.Major;
            int version_minor = os.Version.Minor;

            if (version_major < 6)
            {
                result = false;
            }

            else if (version_major == 6 && version_minor == 0)
            {
                result = false;
            }

            return result;
        }

        private GeometryModel3D GModel3D(Brush brush, Point3DCollection vp3col)
        {
            // Builds one cube face. The four corners become a two-triangle mesh and the brush
            // becomes a diffuse material, with LawnGreen used when the brush is null.
            GeometryModel3D result = new GeometryModel3D();

            result.Geometry = this.CreateMesh(vp3col);
            result.Material = new DiffuseMaterial(null != brush ? brush : Brushes.LawnGreen);

            return result;
        }

        private int Rnd(int vmax)
        {
            // Returns an index from 0 to vmax - 1 from a new Random seeded with the tick count
            // plus vmax, or -1 when vmax is zero or negative.
            int result = -1;

            if (0 < vmax)
            {
                Random ran = new Random(Environment.TickCount + vmax);
                result = ran.Next(vmax);
            }

            return result;
        }

        private Kanji4 GetK4()
        {
            // Only rows sharing the smallest Repeat are candidates, so a word that was just played
            // drops out until every other word has been played as often. For example, Repeat
            // values 0, 0 and 1 give two candidates, and Rnd picks one of them.
            Kanji4 k4 = new Kanji4();

            using (SQLiteConnection conn = new SQLiteConnection(CC.CNST))
            {
                string strSql = "SELECT * FROM T_Main WHERE Repeat = (SELECT MIN(Repeat) FROM T_Main)";
                using (SQLiteDataAdapter dAdp = new SQLiteDataAdapter(strSql, conn))
                {
                    DataTable dTbl = new DataTable();
                    dAdp.Fill(dTbl);

                    int cnt = dTbl.Rows.Count;
                    int rownum = -1;

                    if (0 == cnt)
                    {
                        // 対象データが無い
                        rownum = 0;
                    }
                    else if (0 < cnt)
                    {
                        // 対象データあり抽選処理
                        rownum = this.Rnd(cnt);

                    }

                    DataRow row = dTbl.Rows[rownum];
                    k4.Id = Convert.ToInt32(row[CLM_ID]);
                    k4.Repeat = Convert.ToInt32(row[CLM_RPT]);
                    k4.Meaning = row[CLM_MNG].ToString();
                    k4.Reading = row[CLM_RDG].ToString();
                    k4.Synonym = row[CLM_SNM].ToString();
                    k4.Word = row[CLM_WRD].ToString();
                }
            }

            return k4;
        }

        /// <summary>
        /// Builds the label painted on a face. vidx 1 to 5 choose Gold, LightGreen, Khaki,
        /// LightSkyBlue and Plum, and any other value, such as the 6 used for the front face, falls
        /// to Coral.
        /// </summary>
        private Label GetLabel(string vtext, int vidx)
        {
            Label label = new Label();
            label.Content = vtext;
            label.Foreground = new SolidColorBrush(Colors.DimGray);
            switch (vidx)
            {
                case 1:
                    label.Background = new SolidColorBrush(Colors.Gold);
                    break;

                case 2:
                    label.Background = new SolidColorBrush(Colors.LightGreen);
                    break;

                case 3:
                    label.Background = new SolidColorBrush(Colors.Khaki);
                    break;

                case 4:
                    label.Background = new SolidColorBrush(Colors.LightSkyBlue);
                    break;

                case 5:
                    label.Background = new SolidColorBrush(Colors.Plum);
                    break;

                default:
                    label.Background = new SolidColorBrush(Colors.Coral);
                    break;
            }
            label.FontFamily = new FontFamily("MS Gothic");
            label.FontSize = 100;
            label.FontWeight = FontWeights.Bold;

            return label;
        }

        /// <summary>
        /// CreateMesh()
        /// </summary>
        /// <param name="vp3col"></param>
        /// <returns></returns>
        private MeshGeometry3D CreateMesh(Point3DCollection vp3col)
        {
            // Triangles 0-1-2 and 0-2-3 split the quad along the diagonal from corner 0 to corner
            // 2. The corners take texture points (0,0), (0,1), (1,1) and (1,0), so corner 0 gets
            // the label's top-left and corner 1 its bottom-left. On the front face those corners
            // are (-1,1,1) and (-1,-1,1), so the text stands upright.
            MeshGeometry3D result = new MeshGeometry3D();
            result.Positions = vp3col;
            result.TriangleIndices = new Int32Collection(new int[] { 0, 1, 2, 0, 2, 3 });
            result.TextureCoordinates = new PointCollection(new Point[] { new Point(0, 0), new Point(0, 1), new Point(1, 1), new Point(1, 0), });

            return result;
        }

        private string[] GetStrings(string vword)
        {
            // Six slots, one per face, in the order bottom, top, left, right, back and front that
            // InitializeState uses.
            string[] result = { "", "", "", "", "", "" };

            // このアプリでは２文字, ３文字, ４文字のみ使用する
            int length = vword.Length;

            // シャッフル
            int[] ord = CC.Rnd(6);
            // Character i goes to slot ord[i], and the marks go to ord[4] and ord[5]; slots that
            // receive nothing stay empty. For example, a two-character word with ord {3,0,5,1,2,4}
            // fills slots 3 and 0, puts the marks in slots 2 and 4, and leaves slots 5 and 1
            // blank.
            for (int i = 0; i < length; i++)
            {
                result[ord[i]] = vword.Substring(i, 1);
            }

            // ＠と☆は残り位置に固定でセットする
            result[ord[4]] = "＠";
            result[ord[5]] = "☆";

            return result;
        }

        private string GetTimeMsg()
        {
            string strH, strM, strS;

            // Hours come from TotalHours, so they keep counting past 24, and they are padded to at
            // least two digits: 1 h 5 min 7 s gives "01:05:07", and 125 h gives "125:00:00".
            strH = ((int)this._ts.TotalHours).ToString();
            strM = this._ts.Minutes.ToString().PadLeft(2, '0');
            strS = this._ts.Seconds.ToString().PadLeft(2, '0');

            if (strH.Length == 1)
            {
                strH = "0" + strH;
            }

            return strH + ":" + strM + ":" + strS;
        }

        private void AddResult(string vresult)
        {
            // Repeat plus one, as read when the word was drawn, becomes both the new T_Main.Repeat
            // and the PlayNum of the logged row; for example, a word drawn with Repeat 2 is stored
            // as 3 and logged as play 3. Both statements share one open connection.
            int num = this._k4.Repeat + 1;

            using (SQLiteConnection conn = new SQLiteConnection(CC.CNST))
            {
                conn.Open();

                // UPDATE
                string strSql = "UPDATE T_Main SET Repeat = @Repeat WHERE Id = @Id";
                using (SQLiteCommand sqlCmd = new SQLiteCommand(strSql, conn))
                {
                    sqlCmd.Parameters.AddWithValue("@Repeat", num);
                    sqlCmd.Parameters.AddWithValue("@Id", this._k4.Id);
                    sqlCmd.ExecuteNonQuery();
                }

                // INSERT
                strSql = "INSERT INTO T_Result (Id, PlayNum, PlayDate, PlayTime, Result) VALUES (@Id, @PlayNum, @PlayDate, @PlayTime, @Result)";
                using (SQLiteCommand sqlCmd = new SQLiteCommand(strSql, conn))
                {
                    sqlCmd.Parameters.AddWithValue("@Id", this._k4.Id);
                    sqlCmd.Parameters.AddWithValue("@PlayNum", num);
                    // PlayDate uses the yyyy-MM-dd form that ExistResultData matches against.
                    sqlCmd.Parameters.AddWithValue("@PlayDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
                    sqlCmd.Parameters.AddWithValue("@PlayTime", System.DateTime.Now.ToString("HH:mm:ss"));
                    sqlCmd.Parameters.AddWithValue("@Result", vresult);
                    sqlCmd.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        private void BeginStoryboard()
        {
            // The previous cube is removed before a new storyboard replaces _sb; the old
            // storyboard has already been stopped by Skip, by a correct answer or by the paused
            // check in btnStart_Click.
            this.ClearGrdMain();
            this._sb = new Storyboard();

            // 地震波
            String rotname = "rot" + _rotnum;
            _rotnum++;
            _element.RegisterName(rotname, _angleRotation);

            // The four layers all drive the same Angle with From and To set. Once a later layer's
            // BeginTime passes it overrides the earlier ones, so one turn takes 0.3 s for the
            // first 10 s, then 0.5 s, then 1.0 s, and 1.5 s from 30 s on.
            for (int i = 0; i < 4; i++)
            {
                DoubleAnimation myAnimation = new DoubleAnimation();
                myAnimation.BeginTime = TimeSpan.FromSeconds(BT[i]);
                myAnimation.From = 0;
                myAnimation.To = 360;
                myAnimation.RepeatBehavior = RepeatBehavior.Forever;
                myAnimation.Duration = TimeSpan.FromSeconds(DU[i]);

                Storyboard.SetTargetName(myAnimation, rotname);
                Storyboard.SetTargetProperty(myAnimation, new PropertyPath(AxisAngleRotation3D.AngleProperty));

                _sb.Children.Add(myAnimation);
            }

            // 【３Ｄアニメーション処理】
            // 高さの比率
            double baseR = this.grdMain.ActualHeight / this.grdMain.ActualWidth;
            // X軸
            double baseX = 1.9;
            // The X offset swings from -1.9 to 1.9 and back, taking 5 s each way; Y follows the
            // same pattern, scaled by the grid's height-to-width ratio.
            double time = 5;

            String moveXName = "moveX";//RegisterName名
            _element.RegisterName(moveXName, this._translateTransform);
            DoubleAnimation myDblA = new DoubleAnimation();
            myDblA.From = baseX * -1;

            myDblA.To = baseX;
            myDblA.RepeatBehavior = RepeatBehavior.Forever;
            myDblA.Duration = TimeSpan.FromSeconds(time);
            myDblA.AutoReverse = true;

            Storyboard.SetTargetName(myDblA, moveXName);//アニメ対象はX軸
            Storyboard.SetTargetProperty(myDblA, new PropertyPath(TranslateTransform3D.OffsetXProperty));

            this._sb.Children.Add(myDblA);

            // Y軸
            double baseY = baseX * baseR;

            // 一番遅いアニメが早い、計算すると900/768=1.17、速度合わせるための暫定係数
            double time2 = (time * baseR) / 0.9;
            // For example, a grid 900 wide and 600 high gives a ratio of 0.667, a Y range of ±1.27
            // and a Y time of 5 × 0.667 / 0.9 ≈ 3.7 s each way, so the two offsets run out of step
            // with each other.
            String moveYName = "moveY";//RegisterName名
            _element.RegisterName(moveYName, this._translateTransform);
            DoubleAnimation myDblA2 = new DoubleAnimation();
            myDblA2.From = baseY * -1;
            myDblA2.To = baseY;
            myDblA2.RepeatBehavior = RepeatBehavior.Forever;
            myDblA2.Duration = TimeSpan.FromSeconds(time2);
            myDblA2.AutoReverse = true;

            Storyboard.SetTargetName(myDblA2, moveYName);//アニメ対象はY軸
            Storyboard.SetTargetProperty(myDblA2, new PropertyPath(TranslateTransform3D.OffsetYProperty));

            this._sb.Children.Add(myDblA2);

            // Passing true makes the storyboard controllable, which the later Stop and Pause calls
            // on _element need.
            this._sb.Begin(_element, true);

            this.grdMain.Children.Add(this._vp);
        }

        private void ClearGrdMain()
        {
            // Children are removed from the last index down so that each RemoveAt index stays
            // valid; an empty grid is left as it is.
            int cnt = this.grdMain.Children.Count;

            // 子要素を全部削除
            if (0 < cnt)
            {
                for (int i = cnt - 1; i >= 0; i--)
                {
                    this.grdMain.Children.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// InitializeState()
        /// </summary>
        private void InitializeState()
        {
            // 状態初期化
            this._strans = new ScaleTransform3D(this._sf, this._sf, this._sf);

            // The camera sits at z = 5, looks back at the origin with a 45° field of view, and the
            // cube spans -1 to 1 on each axis before scaling.
            this._vp = new Viewport3D();

            // Camera
            this._vp.Camera = new PerspectiveCamera(new Point3D(0, 0, 5), new Vector3D(0, 0, -5), new Vector3D(0, 1, 0), 45);

            this._angleRotation = new AxisAngleRotation3D(new Vector3D(1, 1, 0), 0);

            // Lighting
            ModelVisual3D visual3 = new ModelVisual3D();
            // With only white ambient light, every face shows its label colours evenly, without
            // shading that depends on direction.
            visual3.Content = new AmbientLight(Colors.White);
            this._vp.Children.Add(visual3);

            // パネル初期値
            ModelUIElement3D element = new ModelUIElement3D();

            string[] strs = this.GetStrings(this._k4.Word);
            Point3DCollection p3c;

            Model3DGroup g = new Model3DGroup();

            // 下
            VisualBrush vb0 = new VisualBrush();
            vb0.Visual = GetLabel(strs[0], 1);
            // Each face's corners run counter-clockwise as seen from outside the cube, so its
            // front side faces outward; they also start at the top-left corner, which matches the
            // texture points set in CreateMesh.
            p3c = (Point3DCollection)(new Point3DCollectionConverter().ConvertFromString("1,-1,-1 1,-1,1 -1,-1,1 -1,-1,-1"));
            GeometryModel3D model0 = this.GModel3D(vb0, p3c);
            g.Children.Add(model0);

            // 上
            VisualBrush vb1 = new VisualBrush();
            vb1.Visual = GetLabel(strs[1], 2);
            p3c = (Point3DCollection)(new Point3DCollectionConverter().ConvertFromString("-1,1,-1 -1,1,1 1,1,1 1,1,-1"));
            GeometryModel3D model1 = this.GModel3D(vb1, p3c);
            g.Children.Add(model1);

            // 左
            VisualBrush vb2 = new VisualBrush();
            vb2.Visual = GetLabel(strs[2], 3);
            p3c = (Point3DCollection)(new Point3DCollectionConverter().ConvertFromString("-1,1,-1 -1,-1,-1 -1,-1,1 -1,1,1"));
            GeometryModel3D model2 = this.GModel3D(vb2, p3c);
            g.Children.Add(model2);

            // 右
            VisualBrush vb3 = new VisualBrush();
            vb3.Visual = GetLabel(strs[3], 4);
            p3c = (Point3DCollection)(new Point3DCollectionConverter().ConvertFromString("1,1,1 1,-1,1 1,-1,-1 1,1,-1"));
            GeometryModel3D model3 = this.GModel3D(vb3, p3c);
            g.Children.Add(model3);

            // 奥
            VisualBrush vb4 = new VisualBrush();
            vb4.Visual = GetLabel(strs[4], 5);
            p3c = (Point3DCollection)(new Point3DCollectionConverter().ConvertFromString("1,1,-1 1,-1,-1 -1,-1,-1 -1,1,-1"));
            GeometryModel3D model4 = this.GModel3D(vb4, p3c);
            g.Children.Add(model4);

            // 手前
            VisualBrush vb5 = new VisualBrush();
            vb5.Visual = GetLabel(strs[5], 6);
            p3c = (Point3DCollection)(new Point3DCollectionConverter().ConvertFromString("-1,1,1 -1,-1,1 1,-1,1 1,1,1"));
            GeometryModel3D model5 = this.GModel3D(vb5, p3c);
            g.Children.Add(model5);

            // Transform
            Transform3DGroup myTransformGroup = new Transform3DGroup();
            // Scale comes first, then rotation about the cube's own centre, then translation, so
            // the cube spins in place while its centre drifts. Putting translation before rotation
            // would swing the cube around the origin instead.
            myTransformGroup.Children.Add(this._strans);
            myTransformGroup.Children.Add(new RotateTransform3D(this._angleRotation));
            myTransformGroup.Children.Add(this._translateTransform);

            g.Transform = myTransformGroup;

            element.Model = g;
            this._vp.Children.Add(element);
        }

        /// <summary>
        /// InitializeTimer()
        /// </summary>
        private void InitializeTimer()
        {
            // 200msec 呼び出し
            this._dspTimer.Interval = new TimeSpan(20000 * 1000 / 10);
            this._dspTimer.Tick += dspTimer_Tick;
        }

        /// <summary>
        /// InitializeWindow()
        /// </summary>
        private void InitializeWindow()
        {
            // Application version
            string strVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            tbkVersion.Text = "Ver " + strVersion;

            // WindowSize
            System.Drawing.Rectangle rect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            int rctWidth = rect.Width;
            int rctHeight = rect.Height;
            // The screen height is passed first, followed by the width.
            this.SetWindowSize(rctHeight, rctWidth);

            this.Top = CC.WIN_TOP;

            // 境界 配色
            this.gcol0.Background = CC.BRS_BORDER;
            this.gcol2.Background = CC.BRS_BORDER;
            this.grow0.Background = CC.BRS_BORDER;
            this.grow6.Background = CC.BRS_BORDER;

            // OS 情報
            CC.IsWinXP = !IsWin78();
            CC.SetExitButtonStyle(this, this.btnExit);

            // 画面解像度が不十分な場合
            if (rctWidth < RES_HOR || rctHeight < RES_VER)
            {
                string msg = "画面解像度が以下の条件を満たしていません。" + CC.NL + CC.NL +
                             "　横方向画面解像度 " + RES_HOR + " ピクセル以上" + CC.NL +
                             "　縦方向画面解像度  " + RES_VER + " ピクセル以上";
                this.pageTitle.Text = "画面解像度が不十分です。";
                this.tbkTime.Visibility = Visibility.Collapsed;
                this.grdPlay.Visibility = Visibility.Collapsed;

                CC.ShowMsg(msg, CC.EXC);
            }
            else
            {
                this.tbxAnswer.Text = string.Empty;
                this.tbxMsg.Text = string.Empty;
                this.btnSkip.IsEnabled = false;
                this.btnSolution.IsEnabled = false;

                // The name scope has to exist before BeginStoryboard registers names on _element.
                this._element.SetValue(NameScope.NameScopeProperty, new NameScope());

                this._sf = 200 / this.grdMain.ActualWidth;

                // Dexist is read before the folder is created, so a folder that had to be created
                // also forces the database file to be written.
                bool Dexist = Directory.Exists(CC.FLD_KNJ);
                if (Dexist == false)
                {
                    //指定したディレクトリが存在しない
                    //ディレクトリ作成
                    Directory.CreateDirectory(CC.FLD_KNJ);
                }

                // 漢字リストを作成
                bool Fexist = System.IO.File.Exists(CC.FILE_KNJ);
                int W0_Count = Properties.Settings.Default.W0_Count;
                // The bundled database overwrites the file on the first run (W0_Count 0) or when
                // the folder or file is missing. The saved counter is then above zero, so later
                // runs keep the existing file along with its Repeat counts and results.
                if (W0_Count == 0 || Dexist == false || Fexist == false)
                {
                    // DBソース
                    byte[] bin = Properties.Resources.Kanji4;

                    System.IO.File.WriteAllBytes(CC.FILE_KNJ, bin);
                    Properties.Settings.Default.W0_Count = W0_Count + 1;
                    Properties.Settings.Default.Save();
                }

                // タイマー初期化
                this.InitializeTimer();

                // 結果 有無
                this.btnResult.IsEnabled = this.ExistResultData();
            }
        }

        /// <summary>
        /// SetWindowSize()
        /// </summary>
        /// <param name="vdh"></param>
        /// <param name="vdw"></param>
        private void SetWindowSize(int vdh, int vdw)
        {
            // 最小サイズ
            if (725 < vdh - 43 && 1010 < vdw - 14)
            {
                // 横縦比
                double rph = 1000d / 571d;
                // The size changes only when the screen is more than 768 high and more than 1024
                // wide; otherwise the XAML size is kept and the window is only centred. Fixed
                // margins are taken off to leave a 1000:571 area, and whichever side limits that
                // area decides the size. For example, 1920 × 1080 gives ph 883 and pw 1896, a
                // ratio of 2.15 above 1.75, so Height = 1037 and Width ≈ 1556. A 1280 × 1024
                // screen gives 827 and 1256, a ratio of 1.52, so Width = 1266 and Height ≈ 871.
                double ph = vdh - 43 - 154;
                double pw = vdw - 14 - 10;
                if (pw / ph < rph)
                {
                    this.Height = (pw / rph) + 154;
                    this.Width = pw + 10;
                }
                else
                {
                    this.Height = ph + 154;
                    this.Width = ph * rph + 10;
                }
            }

            // The window is centred horizontally using the Width just set, as ActualWidth is only
            // updated by the next layout pass.
            this.Left = (vdw - this.Width) / 2;
        }
        #endregion 自作メソッド領域
    }
}
