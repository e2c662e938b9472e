namespace TortaVo {
  using System.Windows;
  using System.Windows.Threading;

  /// <summary>
  /// App.xaml の相互作用ロジック
  /// </summary>
  public partial class App : Application {
  }
}
