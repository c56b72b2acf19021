/*
 * Base view model that gives every screen lazily resolved dialog and login services from the
 * MvvmCross container. Each service is resolved on first use and cached in a static field shared
 * by all view models.
 */
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace CYVOVAN.Mobile.ePOD.ViewModels.Base
{
	public class BaseViewModel : MvxViewModel
	{
    static IUserDialogs dialogService;
    static Interfaces.ILoginService loginService;

    public static IUserDialogs DialogService
    {
      get { return dialogService ?? (dialogService = Mvx.Resolve<IUserDialogs>()); }
    }

    public static Interfaces.ILoginService LoginService
    {
      get { return loginService ?? (loginService = Mvx.Resolve<Interfaces.ILoginService>()); }
    }

    protected BaseViewModel()
		{ }
	}
}
