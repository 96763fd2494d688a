/*
 * Gives view models a shared base on Prism's BindableBase, adding nothing.
 */
using Prism.Mvvm;

namespace ZendeRia.ViewModels.Base
{
    public class BaseViewModel : BindableBase
    {
        #region Constructor
        public BaseViewModel()
        {
        }
        #endregion
    }
}
