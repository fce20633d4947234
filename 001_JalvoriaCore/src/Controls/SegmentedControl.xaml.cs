/*
 * A two-option toggle in which two labels and a sliding frame show whether index 0 or 1 is
 * selected. The selection can change when a label is tapped, when the user pans horizontally, or
 * when SelectedIndex is bound or set; each route ends in ProcessSelection, which swaps the label
 * colours and animates the frame. The pan handler keeps axis-lock flags and the last completed pan
 * offset between gesture events.
 */
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.Controls
{
    public partial class SegmentedControl : ContentView
    {
        #region Bindable Properties

        public static BindableProperty Label1Property =
        BindableProperty.Create("Label1", typeof(string), typeof(SegmentedControl), "", BindingMode.OneWay);

        public static BindableProperty Label2Property =
        BindableProperty.Create("Label2", typeof(string), typeof(SegmentedControl), "", BindingMode.OneWay);


        /// <summary>
        /// This binds two-way, and the changed callback runs ProcessSelection so a bound value
        /// updates the visuals. Only 0 is tested, so any value other than 0 is drawn like 1.
        /// </summary>
        public static BindableProperty SelectedIndexProperty =
        BindableProperty.Create("SelectedIndex", typeof(int), typeof(SegmentedControl), 0, BindingMode.TwoWay,
            null, (bindable, oldValue, newValue) =>
            {
                SegmentedControl componentInstance = (SegmentedControl)bindable;
                componentInstance.ProcessSelection();
            });

        #endregion Bindable Properties

        #region Private Fields

        /// <summary>
        /// These hold TotalX and TotalY from the last completed pan. Only valueX is read, as the
        /// reference point for the next pan's direction.
        /// </summary>
        double valueX, valueY;

        /// <summary>
        /// Whichever axis first moves 5 units or more stays locked for the rest of the pan. Only an
        /// X lock can change the selection.
        /// </summary>
        bool IsTurnX;
        bool IsTurnY;

        #endregion Private Fields

        #region Constructors

        public SegmentedControl()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Public Properties

        public string Label1
        {
            get { return (string)GetValue(Label1Property); }
            set { SetValue(Label1Property, value); }
        }

        public string Label2
        {
            get { return (string)GetValue(Label2Property); }
            set { SetValue(Label2Property, value); }
        }

        public int SelectedIndex
        {
            set
            {
                SetValue(SelectedIndexProperty, value);
                // SetValue already fires the changed callback when the value differs, so
                // ProcessSelection can run twice. Writing the same value still redraws through
                // this call.
                ProcessSelection();
            }
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }
        }       

        #endregion Public Properties

        #region Gesture Methods

        public void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {


            var X = e.TotalX;
            var Y = e.TotalY;
            switch (e.StatusType)
            {
                case GestureStatus.Running:

                    // For example, a TotalX of 6 with a TotalY of 2 sets the X lock, and a later
                    // TotalY of 10 in the same pan does not switch the lock to Y.
                    if (X >= 5 || X <= -5)
                    {
                        if (!IsTurnX && !IsTurnY)
                        {
                            IsTurnX = true;
                        }

                    }

                    if (Y >= 5 || Y <= -5)
                    {
                        if (!IsTurnY && !IsTurnX)
                        {
                            IsTurnY = true;
                        }

                    }


                    if (IsTurnX && !IsTurnY)
                    {
                        // Direction is judged against valueX from the previous pan, not against
                        // zero. If the last pan ended at X=40, a new pan reaching X=20 counts as
                        // leftward and selects 0.
                        if (X <= valueX && SelectedIndex == 1)
                        {
                            SelectedIndex = 0;
                        }

                        if (X >= valueX && SelectedIndex == 0)
                        {
                            SelectedIndex = 1;
                        }

                    }


                    break;
                case GestureStatus.Started:

                    break;
                case GestureStatus.Completed:
                    // Completed stores the final offsets and clears both locks for the next pan.
                    // Canceled leaves the flags and offsets as they were.
                    valueX = X;
                    valueY = Y;

                    IsTurnX = false;
                    IsTurnY = false;
                    break;

                case GestureStatus.Canceled:

                    break;

            }
        }

        void OnText1Tapped(object sender, System.EventArgs e)
        {
           // Tapping the label that is already selected does nothing, because an index is written
           // only when it changes.
           if(SelectedIndex == 1)
            {
                SelectedIndex = 0;
            }
        }

        void OnText2Tapped(object sender,System.EventArgs e)
        {
            if (SelectedIndex == 0)
            {
                SelectedIndex = 1;
            }
        }

        #endregion Gesture Methods

        /// <summary>
        /// At index 0, label 1 takes the inverse colour and the frame's translation is set to its
        /// layout X. At any other index, label 2 is highlighted and the translation is set to X
        /// plus 70. Both animations run over 120 ms and are not awaited.
        /// </summary>
        void ProcessSelection()
        {
            if (SelectedIndex == 0)
            {
                text2.TextColor = (Color)Application.Current.Resources["BaseTextColor"];
                text1.TextColor = (Color)Application.Current.Resources["InverseTextColor"];
                runningFrame.TranslateTo(runningFrame.X, 0, 120);
            }
            else
            {
                text1.TextColor = (Color)Application.Current.Resources["BaseTextColor"];
                text2.TextColor = (Color)Application.Current.Resources["InverseTextColor"];
                runningFrame.TranslateTo(runningFrame.X + 70, 0, 120);
            }
        }
    }
}
