/*
 * Adds no state or behavior to ViewModelBase, and its constructor takes no dependencies.
 */
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.LabTests
{
    public class LabTestReminderViewModel : ViewModelBase
    {
        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public LabTestReminderViewModel()
        {
        }
        #endregion
    }
}
