/*
 * Loads and shows the tournaments under one event category. Init takes the parent category and
 * copies its title and image into the header. Start then calls LoadData, which builds a controller
 * from an "eventcat" navigation parameter and fetches the list while a busy indicator is shown. On
 * any failure the list is replaced by one localized error entry. SaveState and ReloadState carry
 * the list, as JSON, and the header texts across a restart.
 */
using System;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using System.Windows.Input;
using VallaNia.XPlatform;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.TennisTicker.Core.Controller;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace VallaNia.TennisTicker.Core.ViewModels 
{
	public class TournamentViewModel : MvxViewModel
	{
		public string ViewTitle {
			get { return XPApp.store.localizer.GetLocalizedString("Tournament_ViewTitle"); }
		}
		
		private string _headerImageUrl;
		public string HeaderImageUrl {
			get { return _headerImageUrl; }
			set { _headerImageUrl = value;
				RaisePropertyChanged (() => HeaderImageUrl);
			}
		}
		private string _headerText;
		public string HeaderText {
			get { return _headerText; }
			set { _headerText = value;
				RaisePropertyChanged (() => HeaderText);
			}
		}
		private TournamentList _tournaments;
		public TournamentList Tournaments {
			get { return _tournaments; }
			set { _tournaments = value;
				RaisePropertyChanged (() => Tournaments);
			}
		}
		private TournamentController _dataController { get; set; }

		private EventCategory ParentNavigationItem { get; set; }
		/// <summary>
		/// Must run before LoadData, because LoadData passes ParentNavigationItem to the controller
		/// as the "eventcat" parameter.
		/// </summary>
		public void Init(EventCategory eventCategory)
		{
			ParentNavigationItem = eventCategory;
			HeaderText = eventCategory.TitleValue; 
			HeaderImageUrl = eventCategory.ImageValue;
		}

		public TournamentViewModel()
		{
		}

		public override async void Start()
		{
			base.Start();
			await LoadData();
		}
		
		protected async Task LoadData()
		{
			try {
				XPApp.StartBusy (null);
				var parameters = new List<XPNaviParameter>();
				parameters.Add( new XPNaviParameter(){Key = "eventcat",ModelInstance=ParentNavigationItem} );
				
				_dataController = new TournamentController(parameters);
				// The setter raises PropertyChanged, so bound lists refresh when the fetch
				// completes.
				Tournaments = await _dataController.GetAsync (parameters);	
			} catch {
				// The error text is shown as a list row, which keeps the screen bindable instead
				// of leaving the list empty.
				Tournaments = new TournamentList();
				Tournaments.Add(new Tournament(){Title = XPApp.store.localizer.GetLocalizedString("App_Error_Occurred")});
			} finally {
				// Runs on both the success path and the error path, so DoneBusy always pairs with
				// the StartBusy above.
				XPApp.DoneBusy ();
			}
		}
		
		public class SavedState 
		{
			public string Tournaments{get;set;}
			public string HeaderImageUrl{get;set;}
			public string HeaderText{get;set;}
		}
		
		private ICommand _loadDataCommand;
		public ICommand LoadDataCommand {
			get {
				// Built on first access and reused afterwards; each execution reloads the data
				// from the controller.
				_loadDataCommand = _loadDataCommand ?? 
					new MvxCommand (async () => {
													await LoadData();
													});
				return _loadDataCommand;
			}
		}
		private ICommand _navigateForwardCommand;
		public ICommand NavigateForwardCommand {
			get {
				_navigateForwardCommand = _navigateForwardCommand ?? 
					new MvxCommand<Tournament> (
						(Tournament tourney ) => {
						// Entries whose TournamentId is 0 are not navigated; any other tournament
						// is handed to MatchViewModel.
						if ( tourney.TournamentId != 0 )
							ShowViewModel<MatchViewModel>(tourney);
						});
				return _navigateForwardCommand;
			}
		}

		public override string ToString()
		{
			return ViewTitle;
		}
		
		public void ReloadState(SavedState savedState)
		{
			// Reverses SaveState, where the list was stored as a JSON string.
			Tournaments = JsonConvert.DeserializeObject<TournamentList>( savedState.Tournaments );	
			HeaderImageUrl = savedState.HeaderImageUrl;
			HeaderText = savedState.HeaderText;
		}
		
		public SavedState SaveState()
		{
			// The list is serialized to JSON so that SavedState holds only strings.
			return new SavedState{ Tournaments=JsonConvert.SerializeObject(Tournaments), 
				HeaderImageUrl = HeaderImageUrl,
				HeaderText = HeaderText };
		}
	}
}
