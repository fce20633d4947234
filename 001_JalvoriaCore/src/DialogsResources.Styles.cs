using System.CodeDom.Compiler;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Jalvoria.Core
{
    public partial class DialogsResources : ResourceDictionary
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            Add("DialogsCloseWhenBackgroundIsClicked", false);
            Add("DialogsIconsSize", 22d);
            Add("CustomActionSheetPositioning", LayoutOptions.End);
            Add("CustomActionSheetFontSize", 16d);
            Add("DialogsVerticalPositioning", LayoutOptions.Center);
            Add("DialogsIsSeparatorVisible", true);
            Add("DialogsTitleFontSize", 16d);
            Add("DialogsBodyFontSize", 16d);
            Add("NotificationsVerticalPositioning", LayoutOptions.Start);
            Add("NotificationsFontSize", 14d);
            Add("NotificationsIconSize", 40d);
            Add("NotificationsPadding", new Thickness(20d));

            var customActionSheetStyle = new Style(typeof(VisualElement))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("CustomActionSheetBackgroundColor") },
                    new Setter { Property = UXDivers.Grial.Effects.BackgroundGradientProperty, Value = new DynamicResource("CustomActionSheetGradient") }
                }
            };
            Add("CustomActionSheetStyle", customActionSheetStyle);

            var customActionSheetListViewStyle = new Style(typeof(ListView))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
                    new Setter { Property = ListView.SeparatorVisibilityProperty, Value = SeparatorVisibility.None },
                    new Setter { Property = ListView.RowHeightProperty, Value = 55 }
                }
            };
            Add("CustomActionSheetListViewStyle", customActionSheetListViewStyle);

            var customActionSheetTitleStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("CustomActionSheetTextColor") },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = LookupStaticResource("CustomActionSheetFontSize") },
                    new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation },
                    new Setter { Property = Label.FontFamilyProperty, Value = LookupStaticResource("AppBoldFontFamily") },
                    new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold }
                }
            };
            Add("CustomActionSheetTitleStyle", customActionSheetTitleStyle);

            var customActionSheetLabelStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)LookupStaticResource("LabelBoldStyle"),
                Setters =
                {
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("CustomActionSheetTextColor") },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty, Value = LookupStaticResource("CustomActionSheetFontSize") },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation }
                }
            };
            Add("CustomActionSheetLabelStyle", customActionSheetLabelStyle);

            var customActionSheetIconStyle = new Style(typeof(Label))
            {
                BasedOn = (Style)LookupStaticResource("FontIcon"),
                Setters =
                {
                    new Setter { Property = Label.FontSizeProperty, Value = LookupStaticResource("CustomActionSheetFontSize") },
                    new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("CustomActionSheetTextColor") }
                }
            };
            Add("CustomActionSheetIconStyle", customActionSheetIconStyle);

            var dialogPrimaryActionButtonStyle = CreateDialogButtonStyle("PrimaryActionButtonStyle");
            dialogPrimaryActionButtonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("DialogsButtonMargin") });
            Add("DialogPrimaryActionButtonStyle", dialogPrimaryActionButtonStyle);

            Add("DialogSecondaryActionButtonStyle", CreateDialogButtonStyle("SecondaryActionButtonStyle"));
            Add("DialogSaveButtonStyle", CreateDialogButtonStyle("SaveButtonStyle"));
            Add("DialogDeleteButtonStyle", CreateDialogButtonStyle("DeleteButtonStyle"));
            Add("DialogOutlineInverseButtonStyle", CreateDialogButtonStyle("OutlineInverseButtonStyle"));
            Add("DialogOutlineButtonStyle", CreateDialogButtonStyle("OutlineButtonStyle"));
            Add("DialogPrimaryActionOutlineButtonStyle", CreateDialogButtonStyle("PrimaryActionOutlineButtonStyle"));
            Add("DialogSecondaryActionOutlineButtonStyle", CreateDialogButtonStyle("SecondaryActionOutlineButtonStyle"));
            Add("DialogSaveOutlineButtonStyle", CreateDialogButtonStyle("SaveOutlineButtonStyle"));
            Add("DialogDeleteOutlineButtonStyle", CreateDialogButtonStyle("DeleteOutlineButtonStyle"));
        }

        private Style CreateDialogButtonStyle(string baseStyleKey)
        {
            return new Style(typeof(Button))
            {
                BasedOn = (Style)LookupStaticResource(baseStyleKey),
                Setters =
                {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = new DynamicResource("DialogsButtonHeightRequest") },
                    new Setter { Property = Button.CornerRadiusProperty, Value = new DynamicResource("DialogsButtonCornerRadius") },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = new DynamicResource("DialogsButtonWidthRequest") }
                }
            };
        }

        private object LookupStaticResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
