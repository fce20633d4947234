 using System;
 using Xamarin.Forms;
 using Jalvoria.Core.Resources.Localization;
 using UXDivers.Grial;
 using Xamarin.Essentials;
 using FFImageLoading.Forms;
 
 namespace Jalvoria.Core.Views.CircleOfCare
 {
     public partial class HealthRecordSharingView : BaseContentPage
     {
         public HealthRecordSharingView()
         {
             InitializeComponent();
             InitializeData();
         }
 
         void InitializeData()
         {
             #region LoadDataTemplate
             var LoadDataTemplate = new Func<object>(() =>
             {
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
                             new Label()
                             {
                             HorizontalOptions = LayoutOptions.FillAndExpand,
                             Style = (Style)Application.Current.Resources["LabelBoldStyle"],
                             Text = Translate.HealthRecordSharingViewSharedWithOthersTitle,
                             VerticalOptions = LayoutOptions.Center,
                             FontSize = new OnIdiom<double> { Phone = 21, Tablet = 25 }
                             },
                             0, 0
                         },
                         {
                             new Label()
                             {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Margin = new Thickness(0,0,0,15),
                                Text = Translate.HealthRecordSharingViewSharedWithOthersDescription,
                                VerticalOptions = LayoutOptions.Center,
                                Opacity = 0.7,
                                FontSize = new OnIdiom<double> { Phone = 18, Tablet = 22 }
                             },
                             0, 1
                         },
                         {
                             new CachedImage()
                             {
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
             this.GridLayoutDataTemplate = new DataTemplate(LoadDataTemplate);
         }
 
     }
 }
