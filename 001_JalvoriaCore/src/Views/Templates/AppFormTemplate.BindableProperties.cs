/*
 * Holds the bindable properties of a shared form template. There are command slots the page binds
 * its actions to, flags that turn button groups on, button captions, and busy and success state.
 * Most are plain storage read through bindings. Three have change callbacks that set the margin,
 * visibility or style of the template's named child buttons directly. A callback runs only when
 * the value actually changes, not for the declared default, so the buttons start in the state
 * their own markup gives them until a binding first pushes a different value.
 */
using FFImageLoading.Forms;
using Jalvoria.Core.Controls;
using System.Windows.Input;
using Xamanimation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    public partial class AppFormTemplate : ContentView
    {
        /// <summary>
        /// Defaults to true. The NextButtonEnabled callback reads this value when it fires, so it
        /// must already hold its final value by then. If it is set later, the buttons are not
        /// rearranged.
        /// </summary>
        public static readonly BindableProperty CanEditProperty = BindableProperty.Create(nameof(CanEdit), typeof(bool), typeof(AppFormTemplate), true);

        /// <summary>
        /// The default caption is read from the resources once, when the type's static fields
        /// initialize. A culture change after that does not alter it, and enabling ShowStepsButton
        /// overwrites it.
        /// </summary>
        public static readonly BindableProperty SaveButtonTextProperty = BindableProperty.Create(nameof(SaveButtonText), typeof(string), typeof(AppFormTemplate), defaultValue: Resx.AppResources.ButtonSave, propertyChanged: null);
        /// <summary>
        /// Command slots have no default, so an unbound one stays null.
        /// </summary>
        public static readonly BindableProperty SaveCommandProperty = BindableProperty.Create(nameof(SaveCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty SaveDraftButtonTextProperty = BindableProperty.Create(nameof(SaveDraftButtonText), typeof(string), typeof(AppFormTemplate),defaultValue: Resx.AppResources.ButtonSaveDraft, propertyChanged: null);
        public static readonly BindableProperty SaveDraftCommandProperty = BindableProperty.Create(nameof(SaveDraftCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty DeleteCommandProperty = BindableProperty.Create(nameof(DeleteCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(nameof(CancelCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty NavigateToReceivedCommandProperty = BindableProperty.Create(nameof(NavigateToReceivedCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty NavigateToSentCommandProperty = BindableProperty.Create(nameof(NavigateToSentCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty NavigateToNewMessageCommandProperty = BindableProperty.Create(nameof(NavigateToNewMessageCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty NavigateToViewByCategoryCommandProperty = BindableProperty.Create(nameof(NavigateToViewByCategoryCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty NavigateToFilterViewCommandProperty = BindableProperty.Create(nameof(NavigateToFilterViewCommand), typeof(ICommand), typeof(AppFormTemplate));
        
        public static readonly BindableProperty SaveCurrentViewCommandProperty = BindableProperty.Create(nameof(SaveCurrentViewCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty SaveExpandCommandProperty = BindableProperty.Create(nameof(SaveExpandCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty ShowHRFiltersCommandProperty = BindableProperty.Create(nameof(ShowHRFiltersCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty NextStepCommandProperty = BindableProperty.Create(nameof(NextStepCommand), typeof(ICommand), typeof(AppFormTemplate));

        public static readonly BindableProperty PreviousStepCommandProperty = BindableProperty.Create(nameof(PreviousStepCommand), typeof(ICommand), typeof(AppFormTemplate));

        /// <summary>
        /// These flags have no callbacks and act only through bindings in the template markup.
        /// Cancel, Save and the overall button row start shown; the other groups start hidden.
        /// </summary>
        public static BindableProperty ShowCancelProperty = BindableProperty.Create(nameof(ShowCancel), typeof(bool), typeof(AppFormTemplate), true);
        public static BindableProperty ShowDeleteProperty = BindableProperty.Create(nameof(ShowDelete), typeof(bool), typeof(AppFormTemplate), false);
        public static BindableProperty ShowSaveProperty = BindableProperty.Create(nameof(ShowSave), typeof(bool), typeof(AppFormTemplate), true);
        public static BindableProperty ShowSaveDraftProperty = BindableProperty.Create(nameof(ShowSaveDraft), typeof(bool), typeof(AppFormTemplate), false);
        public static BindableProperty ShowButtonsProperty = BindableProperty.Create(nameof(ShowButtons), typeof(bool), typeof(AppFormTemplate), true);
        public static BindableProperty ShowInboxButtonsProperty = BindableProperty.Create(nameof(ShowInboxButtons), typeof(bool), typeof(AppFormTemplate), false);
        public static BindableProperty ShowCommunitiesButtonsProperty = BindableProperty.Create(nameof(ShowCommunitiesButtons), typeof(bool), typeof(AppFormTemplate), false);
        public static BindableProperty ShowHealthRecordViewButtonsProperty = BindableProperty.Create(nameof(ShowHealthRecordViewButtons), typeof(bool), typeof(AppFormTemplate), false);
        public static BindableProperty ShowHealthRecordToolbarButtonsProperty = BindableProperty.Create(nameof(ShowHealthRecordToolbarButtons), typeof(bool), typeof(AppFormTemplate), false);
        /// <summary>
        /// Switches the footer into step mode. Enabling it puts the Finish caption on the save
        /// button and gives CancelButton a right margin of 20; disabling it resets the margin to 0.
        /// </summary>
        public static BindableProperty ShowStepsButtonProperty = BindableProperty.Create(nameof(ShowStepsButton), typeof(bool), typeof(AppFormTemplate), false,propertyChanged:(bindable,oldValue,newValue)=> {
            var currObj = (AppFormTemplate)bindable;
            if ((bool)newValue)
            {
                // Setting the flag back to false leaves this caption in place, because only the
                // margin is reset in the else branch.
                currObj.SaveButtonText = Resx.AppResources.ButtonFinish;
                currObj.CancelButton.Margin = new Thickness(0, 0, 20, 0);
            }
            else
            {
                currObj.CancelButton.Margin = new Thickness(0, 0, 0, 0);
            }
        });

        /// <summary>
        /// In an editable form the flag decides whether Next or Save is visible. For example, true
        /// shows Next and hides Save, while false hides Next and shows Save. In a read-only form
        /// both keep their visibility and only Next's style changes between the primary and
        /// disabled looks.
        /// </summary>
        public static BindableProperty NextButtonEnabledProperty = BindableProperty.Create(nameof(NextButtonEnabled), typeof(bool), typeof(AppFormTemplate), true,BindingMode.OneWay,null,propertyChanged:(bindable,oldValue,newValue)=>
        {
            var currObj = (AppFormTemplate)bindable;
            if ((bool)newValue)
            {
                if (currObj.CanEdit)
                {
                    currObj.NextButton.IsVisible = true;
                    currObj.SaveButton.IsVisible = false;
                }
                else
                {
                    // The resource indexer throws if the application does not define this key, and
                    // the cast fails if the entry is not a Style.
                    currObj.NextButton.Style = (Style)Application.Current.Resources["PrimaryActionButtonStyle"];
                }
            }
            else
            {
                if (currObj.CanEdit)
                {
                    currObj.NextButton.IsVisible = false;
                    currObj.SaveButton.IsVisible = true;
                }
                else
                {
                    currObj.NextButton.Style = (Style)Application.Current.Resources["DisabledButtonStyle"];
                }
            }



            // This runs after either branch, so the first change to NextButtonEnabled in either
            // direction reveals PreviousButton.
            currObj.PreviousButton.IsVisible = true;
        });
        /// <summary>
        /// Only the style changes here, never visibility or the command. Because the default is
        /// false and callbacks skip defaults, the disabled style appears only after the value has
        /// been true and then turns false.
        /// </summary>
        public static BindableProperty PreviousButtonEnabledProperty = BindableProperty.Create(nameof(PreviousButtonEnabled), typeof(bool), typeof(AppFormTemplate), false,BindingMode.OneWay,null,propertyChanged: (bindable, oldValue, newValue) => {
            var currObj = (AppFormTemplate)bindable;
            if ((bool)newValue)
                currObj.PreviousButton.Style = (Style)Application.Current.Resources["PrimaryActionButtonStyle"];
            else
                currObj.PreviousButton.Style = (Style)Application.Current.Resources["DisabledButtonStyle"];
        });

        
        /// <summary>
        /// IsBusy and IsSuccess are plain flags with no callbacks; they take effect only through
        /// whatever binds to them.
        /// </summary>
        public static BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(AppFormTemplate),false);

        public static BindableProperty IsSuccessProperty = BindableProperty.Create(nameof(IsSuccess), typeof(bool), typeof(AppFormTemplate), false);
    }
}
