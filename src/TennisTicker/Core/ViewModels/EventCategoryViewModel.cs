/*
 * Shows the event categories for one country and lets the user open a category or the country's
 * web page. Init stores the country and its header image, then Start loads the list through an
 * EventCategoryController keyed by the country's iocCode, keeping the busy indicator up until the
 * load ends. A failed load is replaced by a one-item list carrying a localized error text. Saved
 * state keeps only the categories, as JSON, and the header URL.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using Newtonsoft.Json;

namespace VallaNia.TennisTicker.Core.ViewModels
{
    public class EventCategoryViewModel : MvxViewModel
    {
        private string _headerImageUrl;
        private EventCategoryList _events;

        /// <summary>
        /// A new controller is built on every LoadData call, replacing the previous one.
        /// </summary>
        private EventCategoryController _dataController { get; set; }

        private MvxCommand _loadDataCommand;
        private MvxCommand<EventCategory> _navigateForwardCommand;
        private MvxCommand _openLinkCommand;

        public EventCategoryViewModel()
        {
        }

        public string ViewTitle
        {
            get
            {
                return XPApp.store.localizer.GetLocalizedString("EventCategory_ViewTitle");
            }
        }

        private Country ParentNavigationItem { get; set; }

        /// <summary>
        /// Init has to run before Start or any command, because LoadData and OpenLinkCommand read
        /// fields of the stored country.
        /// </summary>
        public void Init(Country cntry)
        {
            this.ParentNavigationItem = cntry;
            this.HeaderImageUrl = cntry.urlHeader;

        }

        /// <summary>
        /// Any exception from the load itself is caught inside LoadData, so this async void method
        /// does not surface load failures.
        /// </summary>
        public override async void Start()
        {
            await LoadData();
        }

        public string HeaderImageUrl
        {
            get { return _headerImageUrl; }
            set
            {
                _headerImageUrl = value;
                RaisePropertyChanged(() => HeaderImageUrl);
            }
        }

        public EventCategoryList Events
        {
            get { return _events; }
            set
            {
                _events = value;
                RaisePropertyChanged(() => Events);
            }
        }

        protected async Task LoadData()
        {
            try
            {
                XPApp.StartBusy(null);
                var startParameterList = new List<XPNaviParameter>();
                // The parameter carries the iocCode under the key "ioccode" along with the country
                // instance. The same list is given to both the constructor and GetAsync.
                var iocCodeParameter = new XPNaviParameter { Key = "ioccode", Value = this.ParentNavigationItem.iocCode, ModelInstance = this.ParentNavigationItem };
                startParameterList.Add(iocCodeParameter);
                _dataController = new EventCategoryController(startParameterList);
                this.Events = await _dataController.GetAsync(startParameterList);
            }
            catch
            {
                // Any exception, including a null country, ends up here and shows a single entry
                // with the error text instead of an empty list.
                Events = new EventCategoryList {new EventCategory {fullName = XPApp.store.localizer.GetLocalizedString("App_Error_Occurred") } };
            }
            finally
            {
                XPApp.DoneBusy();
            }
        }

        // LOADING DATA // 
        public ICommand LoadDataCommand
        {
            get
            {
                // The command is created on first access and reused afterwards, so bindings always
                // get the same instance.
                _loadDataCommand = _loadDataCommand ?? new MvxCommand(async () => await LoadData());
                return _loadDataCommand;
            }
        }

        public ICommand NavigateForwardCommand
        {
            get
            {
                _navigateForwardCommand = _navigateForwardCommand ?? new MvxCommand<EventCategory>((eventcategory) =>
                    {
                        // Categories with a null or empty IdValue do nothing when chosen. An
                        // isLeague of 1 opens the league view, and any other value opens the
                        // tournament view.
                        if (!string.IsNullOrEmpty(eventcategory.IdValue))
                        {
                            if (eventcategory.isLeague == 1)
                            {
                                ShowViewModel<LeagueViewModel>(eventcategory);
                            }
                            else
                            {
                                ShowViewModel<TournamentViewModel>(eventcategory);
                            }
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
                                   new MvxCommand(() =>
                                   {
                                       XPApp.store.linkhandler.OpenUrl(this.ParentNavigationItem.urlWeb);
                                   });
                return _openLinkCommand;
            }
        }

        public override string ToString()
        {
            return ViewTitle;
        }

        /// <summary>
        /// Restores the list and the header without calling LoadData. The country is not part of
        /// SavedState, so it is only set through Init.
        /// </summary>
        public void ReloadState(SavedState savedState)
        {
            Events = JsonConvert.DeserializeObject<EventCategoryList>(savedState.Events);
            HeaderImageUrl = savedState.HeaderImageUrl;
        }

        public class SavedState
        {
            public string Events { get; set; }
            public string HeaderImageUrl { get; set; }
        }

        public SavedState SaveState()
        {
            // Events is stored as a JSON string, which ReloadState converts back into an
            // EventCategoryList.
            return new SavedState
            {
                Events = JsonConvert.SerializeObject(Events),
                HeaderImageUrl = HeaderImageUrl
            };
        }
    }
}
