/*
 * Shows a list of countries and loads it from a new CountryController when the view model starts
 * or when the load command runs. LoadData wraps the fetch in the shared busy indicator. If the
 * fetch throws, it replaces the list with a single localized error entry. Each command is built on
 * first access and then reused. Picking a country opens EventCategoryViewModel with that country,
 * and the link command opens InfoViewModel. The list can be saved to and restored from a JSON
 * string in SavedState.
 */
using System.Runtime;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using Newtonsoft.Json;

namespace VallaNia.TennisTicker.Core.ViewModels
{
	public class CountryViewModel : MvxViewModel
	{
		private CountryList _countries;
		private MvxCommand<Country> _navigateForwardCommand;
		private MvxCommand _loadDataCommand;
		private MvxCommand _openLinkCommand;

		protected CountryController _dataController { get; private set; }

		public CountryViewModel() : base() {}

		public string ViewTitle
		{
			get { return XPApp.store.localizer.GetLocalizedString("Country_ViewTitle"); }
		}

		public CountryList Countries
		{
			get { return _countries; }
			set 
			{ 
				_countries = value;
				// Raises the change on every set, so bound views refresh after a load, after the
				// error fallback and after ReloadState.
				RaisePropertyChanged(() => Countries);
			}
		}

		public ICommand NavigateForwardCommand 
		{
			get
			{
				// The command is created on first access and cached, so every binding gets the
				// same instance.
				_navigateForwardCommand = _navigateForwardCommand ?? new MvxCommand<Country>(
					cntry => { ShowViewModel<EventCategoryViewModel>(cntry); });
				return _navigateForwardCommand;
			}
		}

		public ICommand LoadDataCommand
		{
			get
			{
				_loadDataCommand = _loadDataCommand ?? new MvxCommand(async () => { await LoadData(); });
				return _loadDataCommand;
			}
		}

		public ICommand OpenLinkCommand
		{
			get
			{
				_openLinkCommand = _openLinkCommand ?? new MvxCommand(() => { ShowViewModel<InfoViewModel>(); });
				return _openLinkCommand;
			}
		}

		public override async void Start()
		{
			base.Start();

			await LoadData();
		}

		protected async Task LoadData()
		{
			// The indicator started here is cleared in finally, so it is stopped even when the
			// fetch throws.
			try {XPApp.StartBusy(null);
				
				this._dataController = new CountryController();

				this.Countries = await this._dataController.GetAsync(null);
			}
			catch
			{
				// Any exception turns into a one-row list whose name carries the error text, so
				// the view shows the message as a list item.
				this.Countries = new CountryList() {new Country() { fullName = XPApp.store.localizer.GetLocalizedString("App_Error_Occurred") }};
			}
			finally
			{
				XPApp.DoneBusy();
			}
		}

		public override string ToString()
		{
			return this.ViewTitle;
		}

		public void ReloadState(SavedState savedState)
		{
			// Expects the JSON string that SaveState produced.
			this.Countries = JsonConvert.DeserializeObject<CountryList>(savedState.Countries);
		}

		public SavedState SaveState()
		{
			return new SavedState() { Countries = JsonConvert.SerializeObject(this.Countries) };
		}

		public class SavedState
		{
			public string Countries { get; set; }
		}
	}
}
