using Xamarin.Forms.Xaml;

namespace Jalvoria.Core
{
	[XamlFilePath("Styles\\TabControl\\SimpleTabResources.xaml")]
	public partial class SimpleTabResources : global::Xamarin.Forms.ResourceDictionary
	{
		public SimpleTabResources()
		{
			InitializeComponent();
		}
	}
}
