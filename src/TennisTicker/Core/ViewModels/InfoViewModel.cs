/*
 * View model for the info screen. Its title and its string form both come from the localizer's
 * "Info_ViewTitle" resource, which is looked up again on every access.
 */
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using VallaNia.XPlatform;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.TennisTicker.Core.Controller;

namespace VallaNia.TennisTicker.Core.ViewModels 
{
	public class InfoViewModel : MvxViewModel
	{
		public string ViewTitle {
			get { return XPApp.store.localizer.GetLocalizedString("Info_ViewTitle"); }
		}
		protected CountryController _dataController { get; private set; }

		public InfoViewModel()
		{
		}

		public override string ToString()
		{
			return ViewTitle;
		}
	}
}
