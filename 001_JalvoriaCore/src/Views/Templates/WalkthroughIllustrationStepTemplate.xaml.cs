/*
 * A walkthrough step view whose layout comes from its paired XAML markup.
 */
namespace Jalvoria.Core.Views.Templates
{
    public partial class WalkthroughIllustrationStepTemplate : WalkthroughBaseStepItemTemplate
    {
        public WalkthroughIllustrationStepTemplate()
        {
            // Builds the XAML-defined layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
