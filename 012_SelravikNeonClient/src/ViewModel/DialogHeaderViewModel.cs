/*
 * Header data for dialogs. ShouldShowDialogHeader is true only when Name has non-whitespace text,
 * and it is computed on every read.
 */
using GalaSoft.MvvmLight;

namespace Selravik.Neon.Client.ViewModel
{
    public class DialogHeaderViewModel : ViewModelBase
    {
        private string _name;
        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        private string _serialNumber;
        public string SerialNumber
        {
            get => _serialNumber;
            set => Set(ref _serialNumber, value); 
        }

        public bool ShouldShowDialogHeader => !string.IsNullOrWhiteSpace(Name);
    }
}
