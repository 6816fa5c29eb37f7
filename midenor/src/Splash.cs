using System.Windows.Forms;

namespace midenor
{
	// 起動中の処理内容を表示する画面
	public partial class Splash : Form
	{
		public Splash()
		{
			InitializeComponent();
		}
	}
}
