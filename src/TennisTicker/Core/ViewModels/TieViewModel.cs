/*
 * MvvmCross view model for the list of ties of one league. Navigation calls Init with the league,
 * which fills the header. Start then runs LoadData, which builds a TieController keyed by "league"
 * and awaits its result into the bindable Ties property. Any failure during loading is turned into
 * a single error Tie. SaveState and ReloadState round-trip the ties as JSON together with the
 * header values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Cirrious.MvvmCross.ViewModels;
using VallaNia.XPlatform;
using Newtonsoft.Json;
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;

namespace VallaNia.TennisTicker.Core.ViewModels {
    public class TieViewModel : MvxViewModel {
        private string _headerImageUrl;
        private string _headerText;
        private TieList _ties;
        private MvxCommand _loadDataCommand;
        private MvxCommand<Tie> _navigateForwardCommand;

        /// <summary>
        /// Replaced with a new controller on every load, so no list state carries over between
        /// reloads.
        /// </summary>
        private TieController _dataController { get; set; }

        public TieViewModel() { }

        public string ViewTitle { get { return XPApp.store.localizer.GetLocalizedString("Tie_ViewTitle"); } }

        public string HeaderImageUrl {
            get { return _headerImageUrl; }
            set {
                _headerImageUrl = value;
                RaisePropertyChanged(() => HeaderImageUrl);
            }
        }

        public string HeaderText {
            get { return _headerText; }
            set {
                _headerText = value;
                RaisePropertyChanged(() => HeaderText);
            }
        }

        public TieList Ties {
            get { return _ties; }
            set {
                _ties = value;
                RaisePropertyChanged(() => Ties);
            }
        }

        private League ParentNavigationItem { get; set; }

        /// <summary>
        /// Must run before Start, because LoadData passes ParentNavigationItem to the controller.
        /// </summary>
        public void Init(League league) {
            ParentNavigationItem = league;
            HeaderText = league.TitleValue;
            HeaderImageUrl = league.ImageValue;
        }

        /// <summary>
        /// async void, so Start returns at the first await and the load finishes later; exceptions
        /// inside the load are already caught in LoadData.
        /// </summary>
        public override async void Start() {
            base.Start();
            await LoadData();
        }

        protected async Task LoadData() {
            try {
                // Paired with DoneBusy in the finally block, so the busy indicator is released on
                // success and on failure alike.
                XPApp.StartBusy();
                        
                List<XPNaviParameter> parameter = new List<XPNaviParameter>();
                parameter.Add(new XPNaviParameter() { Key = "league", ModelInstance = ParentNavigationItem });

                _dataController = new TieController(parameter);
                Ties = await _dataController.GetAsync(parameter);

            } catch {
                Ties = new TieList();
                Ties.Add(new Tie() { title = XPApp.store.localizer.GetLocalizedString("App_Error_Occurred") });
            } finally {
                XPApp.DoneBusy();
            }
        }

        public ICommand LoadDataCommand {
            get {
                // Created lazily once and then reused, so bindings always see the same command
                // instance.
                _loadDataCommand = _loadDataCommand ?? new MvxCommand(async () => await LoadData());
                return _loadDataCommand;
            }
        }

        public ICommand NavigateForwardCommand {
            get {
                _navigateForwardCommand = _navigateForwardCommand ?? new MvxCommand<Tie>((Tie tie) => {
                    // Ties with a null or empty IdValue are not navigable; tapping them does
                    // nothing.
                    if (!String.IsNullOrEmpty(tie.IdValue))
                        ShowViewModel<MatchViewModel>(tie);
                });

                return _navigateForwardCommand;
            }
        }

        public override string ToString() {
            return ViewTitle;
        }

        public void ReloadState(SavedState savedState) {
            // Only the ties and the two header strings are restored; ParentNavigationItem is not
            // part of SavedState.
            Ties = JsonConvert.DeserializeObject<TieList>(savedState.Ties);
            HeaderImageUrl = savedState.HeaderImageUrl;
            HeaderText = savedState.HeaderText;
        }

        public SavedState SaveState() {
            return new SavedState() {
                Ties = JsonConvert.SerializeObject(Ties),
                HeaderImageUrl = HeaderImageUrl,
                HeaderText = HeaderText
            };
        }

        public class SavedState {
            public SavedState() { }

            public string Ties { get; set; }
            public string HeaderImageUrl { get; set; }
            public string HeaderText { get; set; }
        }
    }
}
