 /*
  * Builds the header for the "shared with others" section as a two-column grid: a bold title over
  * a dimmer description on the left, and an image beside both on the right. The controls are
  * created inside a lambda that is run once per call, so every call returns a new, unshared grid.
  */
 using System;
 using Xamarin.Forms;
 using UXDivers.Grial;
 using Xamarin.Essentials;
 using FFImageLoading.Forms;
 
 namespace Jalvoria.Core.Views.CircleOfCare
 {
     public partial class HealthRecordSharingView : BaseContentPage
     {
         private object CreateSharedWithOthersHeader()
         {
             #region LoadDataTemplate
             // Nothing is cached between calls, so calling the method twice gives two separate
             // control trees.
             var LoadDataTemplate = new Func<object>(() =>
             {
                 // OnIdiom picks the font size by device type: 21 on phones and 25 on tablets.
                 var titleLabel = new Label()
                 {
                     HorizontalOptions = LayoutOptions.FillAndExpand,
                     Style = (Style)Application.Current.Resources["LabelBoldStyle"],
                     VerticalOptions = LayoutOptions.Center,
                     FontSize = new OnIdiom<double> { Phone = 21, Tablet = 25 }
                 };
                 // The text comes from a binding built by Translate for this key rather than from
                 // a fixed string.
                 titleLabel.SetBinding(Label.TextProperty, Translate("HealthRecordSharingViewSharedWithOthersTitle"));
 
                 // The 0.7 opacity dims this text against the title, and the 15-unit bottom margin
                 // adds space below it inside the grid.
                 var descriptionLabel = new Label()
                 {
                     HorizontalOptions = LayoutOptions.FillAndExpand,
                     Margin = new Thickness(0,0,0,15),
                     VerticalOptions = LayoutOptions.Center,
                     Opacity = 0.7,
                     FontSize = new OnIdiom<double> { Phone = 18, Tablet = 22 }
                 };
                 descriptionLabel.SetBinding(Label.TextProperty, Translate("HealthRecordSharingViewSharedWithOthersDescription"));
 
                 var healthRecordGrid = new Grid()
                 {
                     ColumnSpacing = 5,
                     VerticalOptions = LayoutOptions.Start,
                     HorizontalOptions = LayoutOptions.StartAndExpand,
                     RowSpacing = 5,
                     Padding = new Thickness(25,10,25,15),
                     ColumnDefinitions =
                     {
                         new ColumnDefinition
                         {
                             // Star widths share the remaining width 2:1; for example, 305 units
                             // of content width minus 5 of column spacing leaves 300, split into
                             // 200 and 100.
                             Width = new GridLength(2, GridUnitType.Star)
                         }
                         ,
                         new ColumnDefinition
                         {
                             Width = new GridLength(1, GridUnitType.Star)
                         }
                     },
                     RowDefinitions =
                     {
                         new RowDefinition()
                         {
                             // Both rows are sized to fit their content, so the grid's height
                             // follows the two labels and the image.
                             Height = new GridLength(1,GridUnitType.Auto)
                         },
                         new RowDefinition()
                         {
                             Height = new GridLength(1,GridUnitType.Auto)
                         }
                     },
                     Children =
                     {
                         {
                             titleLabel,
                             0, 0
                         },
                         {
                             descriptionLabel,
                             0, 1
                         },
                         {
                             new CachedImage()
                             {
                                 // The span 1, 2, 0, 2 places the image in column 1 across rows 0
                                 // and 1, so it sits beside both the title and the description.
                                 Margin = new Thickness(0),
                                 DownsampleUseDipUnits = true,
                                 FadeAnimationEnabled = true,
                                 Source = "hr_share.png",
                             },
                             1, 2, 0, 2
                         }
                     }
                 };
                 
                 return healthRecordGrid;
             });
             #endregion LoadDataTemplate
             // The lambda is run here and its grid is returned as an object.
             return LoadDataTemplate();
         }
 
     }
 }
