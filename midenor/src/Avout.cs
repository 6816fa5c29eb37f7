using System.Windows.Forms;

namespace midenor
{
	// バージョン情報
	public partial class Avout : Form
	{
		public Avout()
		{
			InitializeComponent();
			this.label1.Text = "MideNor\nVersion " + Application.ProductVersion;
		}
	}
}
