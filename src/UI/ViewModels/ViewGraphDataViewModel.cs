/*
 * Holds the element shown in the details window and raises a property change on every set, even
 * when the same element is assigned again.
 */
using RbmCommon.Models;
using RbmCommon.UI;

namespace GarveTo.UI.ViewModels
{
    public class ViewGraphDataViewModel : ViewModelBase
    {
        private ElementInfo elementBasicInfo;
        public ElementInfo ElementBasicInfo
        {
            get
            {
                return this.elementBasicInfo;
            }
            set
            {
                this.elementBasicInfo = value;
                OnPropertyChanged(nameof(this.ElementBasicInfo));
            }
        }
    }
}
