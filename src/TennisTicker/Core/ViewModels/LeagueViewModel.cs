/*
 * Loads and shows a list of leagues for the event category the view model is opened with, for an
 * MvvmCross view. Init stores the category and header values, then Start runs LoadData, which
 * builds a controller with that category and fetches the leagues. Bound commands reload the list
 * or open a tie view for a chosen league. SaveState and ReloadState move the list and header into
 * and out of a plain snapshot.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VallaNia.XPlatform;
using Cirrious.MvvmCross.ViewModels;
using System.Windows.Input;
using VallaNia.TennisTicker.Core.Model;
using Newtonsoft.Json;
using VallaNia.TennisTicker.Core.Controller;

namespace VallaNia.TennisTicker.Core.ViewModels
{
    public class LeagueViewModel
        : MvxViewModel
    {
        /// <summary>
        /// Replaced with a new controller on every LoadData call, so no state is kept between
        /// loads.
        /// </summary>
        private LeagueController _dataController { get; set; }
        private string _headerImageUrl;
        private string _headerText;
        private LeagueList _leagues;
        private MvxCommand _loadDataCommand;
        private MvxCommand<League> _navigateForwardCommand;
        private MvxCommand _openLinkCommand;

        public LeagueViewModel()
        {

        }

        /// <summary>
        /// Looked up from the localizer on every read, not cached.
        /// </summary>
        public string ViewTitle { get { return XPApp.store.localizer.GetLocalizedString("League_ViewTitle"); } }

        public string HeaderImageUrl
        {
            get { return _headerImageUrl; }
            set
            {
                _headerImageUrl = value;
                RaisePropertyChanged(() => HeaderImageUrl);
            }
        }
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                _headerText = value;
                RaisePropertyChanged(() => HeaderText);
            }
        }
        public LeagueList Leagues
        {
            get
            {
                return _leagues;
            }
            set
            {
                _leagues = value;
                RaisePropertyChanged(() => Leagues);
            }
        }

        /// <summary>
        /// Set only by Init and read by LoadData, so Init has to run before Start for the request
        /// to carry a category.
        /// </summary>
        private EventCategory ParentNavigationItem { get; set; }
        /// <summary>
        /// A null category throws here, because its title and image are read straight away.
        /// </summary>
        public void Init(EventCategory eventCategory)
        {
            ParentNavigationItem = eventCategory;
            HeaderText = eventCategory.TitleValue;
            HeaderImageUrl = eventCategory.ImageValue;
        }

        /// <summary>
        /// Start returns void, so callers cannot await the load; LoadData catches its own
        /// exceptions.
        /// </summary>
        public async override void Start()
        {
            base.Start();
            await LoadData();
        }

        protected async Task LoadData()
        {
            try
            {
                XPApp.StartBusy(null);
                // The same list goes to both the controller constructor and GetAsync, keyed
                // "eventcat".
                List<XPNaviParameter> parameters = new List<XPNaviParameter>();
                parameters.Add(new XPNaviParameter()
                {
                    Key = "eventcat",
                    ModelInstance = this.ParentNavigationItem
                });
                this._dataController = new LeagueController(parameters);
                this.Leagues = await this._dataController.GetAsync(parameters);
            }
            catch
            {
                this.Leagues = new LeagueList();
                this.Leagues.Add(new League() { fullName = XPApp.store.localizer.GetLocalizedString("App_Error_Occurred") });
            }
            finally
            {
                // Runs on success and failure, so each StartBusy is matched by one DoneBusy.
                XPApp.DoneBusy();
            }
        }

        public ICommand LoadDataCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                _loadDataCommand = _loadDataCommand ??
                               new MvxCommand(async delegate { await LoadData(); });
                return _loadDataCommand;
            }
        }
        public ICommand NavigateForwardCommand
        {
            get
            {
                _navigateForwardCommand = _navigateForwardCommand ??
                               new MvxCommand<League>(
                                   delegate(League league)
                                   {
                                       // A league whose IdValue is null or empty is ignored and no
                                       // navigation happens.
                                       if (!string.IsNullOrEmpty(league.IdValue))
                                       {
                                           ShowViewModel<TieViewModel>(league);
                                       }
                                   });
                return _navigateForwardCommand;
            }
        }
        public ICommand OpenLinkCommand
        {
            get
            {
                _openLinkCommand = _openLinkCommand ??
                               new MvxCommand(
                                   delegate()
                                   {
                                       XPApp.store.linkhandler.OpenUrl("");
                                   });
                return _openLinkCommand;
            }
        }

        public override string ToString()
        {
            return this.ViewTitle;
        }


        public void ReloadState(SavedState savedState)
        {
            // Leagues is stored as a JSON string, so it is serialized on save and deserialized
            // here. The category from Init is not part of the snapshot.
            this.Leagues = JsonConvert.DeserializeObject<LeagueList>(savedState.Leagues);
            this.HeaderImageUrl = savedState.HeaderImageUrl;
            this.HeaderText = savedState.HeaderText;
        }

        public SavedState SaveState()
        {
            return new SavedState()
            {
                Leagues = JsonConvert.SerializeObject(this.Leagues),
                HeaderImageUrl = this.HeaderImageUrl,
                HeaderText = this.HeaderText,
            };
        }

        /// <summary>
        /// Holds only strings, which lets the platform store it without knowing the model types.
        /// </summary>
        public class SavedState
        {
            public string Leagues { get; set; }
            public string HeaderImageUrl { get; set; }
            public string HeaderText { get; set; }
        }
    }
}
