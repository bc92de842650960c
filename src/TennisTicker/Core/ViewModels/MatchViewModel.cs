/*
 * Drives a match list screen: an Init overload records a tie or tournament as a navigation
 * parameter and fills the header, then Start runs LoadData. LoadData builds a MatchController from
 * the collected parameters, fetches the list, and brackets the fetch with the app busy indicator.
 * When pooling is enabled, each completed load creates a refresh timer whose tick reloads on the
 * main thread. EnablePooling cancels or restarts that timer. Header and match list can be saved
 * to, and restored from, a JSON-backed snapshot.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VallaNia.TennisTicker.Core.Controller;
using VallaNia.TennisTicker.Core.Model;
using VallaNia.XPlatform;
using Cirrious.MvvmCross.ViewModels;
using VallaNia.MultiPlatform.Common;
using Newtonsoft.Json;

namespace VallaNia.TennisTicker.Core.ViewModels {
    public class MatchViewModel : MvxViewModel, IPooling {
        // Model
        private MatchController _dataController { get; set; }

        /// <summary>
        /// The parameter list must exist before Init appends to it; pooling starts enabled, so the
        /// first completed load already creates a timer.
        /// </summary>
        public MatchViewModel() {
            _parameters = new List<XPNaviParameter>();
            _enablePooling = true;
        }

        public string ViewTitle {
            get { return XPApp.store.localizer.GetLocalizedString( "Match_ViewTitle" ); }
        }

        private string _headerImageUrl;

        public string HeaderImageUrl {
            get { return _headerImageUrl; }
            set {
                _headerImageUrl = value;
                RaisePropertyChanged(() => HeaderImageUrl);
            }
        }

        private string _headerText;

        public string HeaderText {
            get { return _headerText; }
            set {
                _headerText = value;
                RaisePropertyChanged(() => HeaderText);
            }
        }

        private MatchList _matches;

        public MatchList Matches {
            get { return _matches; }
            set {
                _matches = value;
                // The list carries its own refresh interval, so every list assigned here also sets
                // the interval the next timer is built with; a null list keeps the last one.
                if (value != null)
                    LiveScoreRefresh = value.LiveScoreRefresh;
                RaisePropertyChanged(() => Matches);
            }
        }

        private int _liveScoreRefresh;

        /// <summary>
        /// The value is only read when a timer is built, so changing it does not affect a timer
        /// that is already running.
        /// </summary>
        public int LiveScoreRefresh {
            get { return _liveScoreRefresh; }
            set {
                _liveScoreRefresh = value;
                RaisePropertyChanged(() => LiveScoreRefresh);
            }
        }

        private bool _enablePooling;

        /// <summary>
        /// Before the first timer exists, only the flag changes, and LoadData decides later whether
        /// to start one. Afterwards, true builds a new timer with the current LiveScoreRefresh;
        /// that start is not awaited, so the setter returns first.
        /// </summary>
        public bool EnablePooling {
            get { return _enablePooling; }
            set {
                _enablePooling = value;

                if (_refreshTimer != null) {
                    if (!value) {
                        TimerCancel();
                    } else {
                        TimerStart();
                    }
                }

                RaisePropertyChanged(() => EnablePooling);
            }
        }

        // Parameters handed to the controller
        private List<XPNaviParameter> _parameters { get; set; }

        /// <summary>
        /// Parameters accumulate because the list is never cleared, so a second Init call adds a
        /// second entry. An empty id adds nothing and leaves the header unchanged.
        /// </summary>
        public void Init( Tie t ) {
            if ( !string.IsNullOrEmpty( t.IdValue ) ) {
                // tell our controller who our parameters
                _parameters.Add( new XPNaviParameter() {
                    Key = "tie",
                    ModelInstance = t
                } );

                // reload tie info
                HeaderText = t.TitleValue;
                HeaderImageUrl = t.ImageValue;
            }
        }

        public void Init( Tournament tourney ) {
            if ( !string.IsNullOrEmpty( tourney.IdValue ) ) {
                //TextValue1 -> category name
                //TextValue2 -> tournament location
                //TextValue3 -> date span

                // tell our controller who our parameters
                _parameters.Add( new XPNaviParameter() {
                    Key = "tournament",
                    ModelInstance = tourney
                } );

                // refresh data
                HeaderText = tourney.TitleValue + "\n" + tourney.TextValue2 + "\n" + tourney.TextValue3;
                HeaderImageUrl = tourney.ImageValue;
            }
        }

        public override async void Start() {
            await LoadData();
        }

        /// <summary>
        /// A new controller is built on every call, including timer reloads, from whatever
        /// parameters Init added.
        /// </summary>
        protected async Task LoadData() {
            //---------------------------------------------------------
            // Load matches...
            try {
                try {
                    XPApp.StartBusy();
                    _dataController = new MatchController( _parameters );
                    Matches = await _dataController.GetAsync( _parameters );
                } catch {
                    Matches = new MatchList { 
                        new Match {
                            MatchName = XPApp.store.localizer.GetLocalizedString( "App_Error_Occurred" )
                        }
                    };
                }
            } finally {
                XPApp.DoneBusy();
            }
            //---------------------------------------------------------

            if (EnablePooling) {
                await TimerStart();
            }
        }


        //-----------------------------------------------------------
        // LoadDataCommand
        private MvxCommand _loadDataCommand;
        public ICommand LoadDataCommand {
            get {
                _loadDataCommand = _loadDataCommand ??
                new MvxCommand( async () => {
                    // The current timer is cancelled first because LoadData creates its own timer
                    // when pooling is on.
                    TimerCancel();
                    await LoadData();
                } );
                return _loadDataCommand;
            }
        }

        // ScorecardCommand
        private MvxCommand<Match> _scorecardCommand;
        public ICommand ScorecardCommand {
            get {
                _scorecardCommand = _scorecardCommand ??
                    new MvxCommand<Match>( m => {
                        // The tapped match only gates the call; the URL comes from the whole
                        // Matches list.
                        if ( m.scoreCardAvailable > 0 ) {
                            XPApp.store.linkhandler.OpenUrl( Matches.GetScoreCardUrl() );
                        }
                    } );
                return _scorecardCommand;
            }
        }

        public override string ToString() {
            return ViewTitle;
        }

        //-----------------------------------------------------------
        //
        private PclTimer _refreshTimer;

        private async Task TimerStart() {
            _refreshTimer = new PclTimer( OnTimerElapsed, LiveScoreRefresh );
            await _refreshTimer.Start();
        }

        /// <summary>
        /// The reload is marshalled to the main thread so the bound properties and the busy
        /// indicator change there.
        /// </summary>
        protected void OnTimerElapsed( object state ) {
            Dispatcher.RequestMainThreadAction( async () => {
                await LoadData();
            } );
        }

        private void TimerCancel() {
            // Before any load has finished there is no timer, and the call does nothing.
            if ( _refreshTimer != null ) {
                _refreshTimer.Cancel();
            }
        }

        //-----------------------------------------------------------
        // Save and Reload
        public class SavedState {
            /// <summary>
            /// Holds the match list as JSON text rather than as a MatchList.
            /// </summary>
            public string Matches { get; set; }
            public string HeaderImageUrl { get; set; }
            public string HeaderText { get; set; }
        }

        /// <summary>
        /// Restoring Matches also sets LiveScoreRefresh from the restored list. Parameters and the
        /// timer are untouched, so polling resumes only after a later LoadData.
        /// </summary>
        public void ReloadState( SavedState savedState ) {
            Matches = JsonConvert.DeserializeObject<MatchList>( savedState.Matches );
            HeaderImageUrl = savedState.HeaderImageUrl;
            HeaderText = savedState.HeaderText;
        }

        /// <summary>
        /// Parameters and the timer are not captured, so a round trip restores only the header and
        /// the list.
        /// </summary>
        public SavedState SaveState() {
            return new SavedState {
                Matches = JsonConvert.SerializeObject( Matches ),
                HeaderImageUrl = HeaderImageUrl,
                HeaderText = HeaderText
            };
        }
    }
}
